/*
 * Loads the strings for the current Language from an XML text resource into a dictionary on a
 * lazily created singleton and answers lookups by id, falling back to the id itself when missing.
 * The ID helpers build keys for affinities, enemies and items; enemy and item keys come from the
 * GameObject name of the ResourceMap entry, prefixed "enemy_", "item_" or "desc_", and unknown
 * names pass through unchanged. LoadStrings must run before GetLocalText.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using UnityEngine;

public class HBLocalization
{
    public const string CHAR_SYM = "0123456789_=+-\\|/;:'\"?!@#$%^&*()[]{}<>,.`~￥";
    public const string CHAR_EN = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
    public const string CHAR_ZH = " 。，！和玩家敌人首道具武器法宝币石经验级与关健康盔甲兵力速度不受伤害抵抗体格检查火冰值等开始暂停退出升可用剩余工栏背包物游戏商店买取消编辑名称打应会临时离请在购前选择一个对起你没有足够的已仍了这完成增加到中正从下载信息待事务未去学习它效果章节点最大能击败多于来解锁感谢持续秒治愈每造欢迎无斩左摇杆瞄准键攻干得好以自动按方向上手之间切换当做些作图标将显示目所门并继探索掉魔球收集他们很同或几摧毁通常破桶控制冲过品拾界面炸弹然后捡移再安放快捷让我燃导吧备投掷被次旦扔看像回报药剂恢复太低喝恭喜警告意味着数使为菜单钮焦要都精彩更强属性铜金银老板疗量迷幻雪电子箭鱼树枝刺恶毒钩针芭拉弯刀裁纸震腐烂块垃圾科尔尼剑牌理爆清除房闪亮挑战黑暗英雄是生死攸汁变蚊叮样薄荷提饮料释巨潜融化脸获功噢帝啊冬天给坏什么愿粉碎真如片猫腻剪痛苦把指进源插座风何况免麒麟合材知厉蝙蝠冻焰鹦鹉鳄掠夺者讨厌冷酷贝骑士龙族公鸭飞行紫红色食苍蝇狐狸豺狼土匪蓝粘液绿黄疯狂僵尸口水怪穿山褐鼠灰头巾白暴壳虫蛛鬼虱全部需";

    private const string LOC_PREFIX = "strings_";
    /// <summary>
    /// Selects the resource file: "en" loads "Localization/strings_en".
    /// </summary>
    public static string Language = "en";

    private static HBLocalization _Instance;
    public static HBLocalization Singleton
    {
        get
        {
            if (_Instance == null)
                _Instance = new HBLocalization();

            return _Instance;
        }
    }

    private RootStrings _Strings;

    private Dictionary<string, string> AllStrings;

    private static Dictionary<Affinity, string> AffinityIDs =
        new Dictionary<Affinity, string>()
        {
            {Affinity.Physical, "term_phys"},
            {Affinity.Fire, "term_fire"},
            {Affinity.Ice, "term_ice"}
        };

    public static void LoadStrings()
    {
        string loc = string.Format("Localization/{0}{1}", LOC_PREFIX, Language);
        // Resources.Load returns null when no asset exists at that path, so the read of text below
        // then throws.
        var resource = Resources.Load<TextAsset>(loc);

        RootStrings strings;

        var serializer = new XmlSerializer(typeof(RootStrings));

        using (var stringReader = new StringReader(resource.text))
        {
            strings = (RootStrings)serializer.Deserialize(stringReader);
        }

        // A fresh dictionary replaces any earlier one, so calling LoadStrings again after changing
        // Language swaps all strings.
        Singleton.AllStrings = new Dictionary<string, string>();

        foreach (var text in strings.StaticElements)
        {
            // Regex.Unescape turns escape sequences written in the XML, such as \n, into real
            // characters.
            Singleton.AllStrings[text.id] = Regex.Unescape(text.text);
        }

        // Loaded after the static entries, so a format entry with the same id overwrites it.
        foreach (var text in strings.FormattedElements)
        {
            Singleton.AllStrings[text.id] = Regex.Unescape(text.text);
        }
    }

    /// <summary>
    /// The XML root and its children must use this namespace or deserialization will not map them.
    /// </summary>
    [XmlRoot(ElementName = "strings", Namespace = "http://renratro.com/obslashin")]
    public class RootStrings
    {
        [XmlElement(ElementName = "static", Type = typeof(TextElement))]
        public TextElement[] StaticElements;

        [XmlElement(ElementName = "format", Type = typeof(TextElement))]
        public TextElement[] FormattedElements;
    }

    public class TextElement
    {
        [XmlAttribute]
        public string id;

        [XmlText]
        public string text;
    }

    public static string GetLocalText(string id)
    {
        // Throws if LoadStrings has not run, since AllStrings is still null.
        if (!Singleton.AllStrings.ContainsKey(id))
        {
            Debug.LogWarning(string.Format("Localization string id '{0}' not found!", id));
            // Returning the id keeps missing text visible on screen instead of blank.
            return id;
        }

        return Singleton.AllStrings[id];
    }

    public static string AffinityToID(Affinity affinity)
    {
        // Only Physical, Fire and Ice are mapped; any other affinity throws KeyNotFoundException.
        return AffinityIDs[affinity];
    }

    public static string EnemyNameToID(string enemyName)
    {
        if (!SingleResource<ResourceMap>.Singleton.EnemiesByName.ContainsKey(enemyName))
            return enemyName;

        var view = SingleResource<ResourceMap>.Singleton.EnemiesByName[enemyName];
        // The key uses the mapped view's GameObject name, not the name passed in.
        return string.Format("enemy_{0}", view.gameObject.name);
    }

    public static string ItemNameToID(string itemName)
    {
        if (!SingleResource<ResourceMap>.Singleton.ItemsByName.ContainsKey(itemName))
            return itemName;

        var view = SingleResource<ResourceMap>.Singleton.ItemsByName[itemName];
        return string.Format("item_{0}", view.gameObject.name);
    }

    public static string ItemDescToID(string itemName)
    {
        if (!SingleResource<ResourceMap>.Singleton.ItemsByName.ContainsKey(itemName))
            return itemName;

        var view = SingleResource<ResourceMap>.Singleton.ItemsByName[itemName];
        return string.Format("desc_{0}", view.gameObject.name);
    }
}
