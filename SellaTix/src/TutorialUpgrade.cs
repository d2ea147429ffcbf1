/*
 * Scripted tutorial that points the player to the upgrade alert, has them expand the menu and open
 * the upgrades tab, and waits until they spend points. Panels stay blocked until the upgrades tab
 * is open. Tabs and the menu handle are blocked and released in turn, and both are free again
 * before Finish.
 */
using System;
using System.Collections;
using SellaTix;
using UnityEngine;

public class TutorialUpgrade : Tutorial
{
    protected PlayerView _ActivePlayer = null;
    protected PlayerMenuHUD _ActiveMenu = null;
    protected PlayerStatus _StatusView = null;

    public void Init(PlayerView activePlayer)
    {
        _ActivePlayer = activePlayer;
        _ActiveMenu = FindObjectOfType<PlayerMenuHUD>();
        _StatusView = FindObjectOfType<PlayerStatus>();
    }

    protected override IEnumerator Sequence()
    {
        // Show the dialog.
        PlayerHUD.Singleton.BlockPanels(true);
        TextSequence currentText = ShowMessage(0, true);
        currentText.AutoNext(3, 5);

        PlayerHUD.Singleton.Indicate(_StatusView.UpgradeAlertObject, ArrowDirection.Up, true);
        yield return StartCoroutine(GameTask.WaitNext(currentText));
        InputManager.Singleton._ActiveText = null;

        PlayerHUD.Singleton.Indicate(null, ArrowDirection.Down);
        PlayerHUD.Singleton.BlockTabs(false);

        if(!_ActiveMenu.Expanded)
        {
            PlayerHUD.Singleton.Indicate(_ActiveMenu.HandleObject, ArrowDirection.Left);
            yield return StartCoroutine(WaitForEvent(h => _ActiveMenu.EventExpand += h));
        }
        else
        {
            yield return null;
        }
        PlayerHUD.Singleton.BlockHandle(true);


        PlayerHUD.Singleton.Indicate(_ActiveMenu.UpgradeTabObject, ArrowDirection.Down);

        // Yield until they click the "upgrades" tab.
        bool upgradeTabActive = false;
        // Tab index 1 is the upgrades tab. The handler leaves the event once the tab is open.
        EventHandler onTab = delegate(object o, EventArgs e)
        {
            if(_ActiveMenu.ActiveTabIndex == 1)
                upgradeTabActive = true;
        };
        _ActiveMenu.EventTab += onTab;

        // If the upgrades tab is already open, tabs are blocked and the flag is set after a
        // 3-second wait, instead of waiting for a tab change.
        if(_ActiveMenu.ActiveTabIndex == 1)
        {
            PlayerHUD.Singleton.BlockTabs(true);
            yield return new WaitForSeconds(3f);
            upgradeTabActive = true;
        }

        // Polls the flag once per frame. onTab is removed only after the flag is set, whichever
        // path set it.
        while (!upgradeTabActive)
            yield return null;
        _ActiveMenu.EventTab -= onTab;

        PlayerHUD.Singleton.Indicate(null, ArrowDirection.Down);
        PlayerHUD.Singleton.BlockTabs(true);
        currentText.Next();

        // Open the menu.
        PlayerHUD.Singleton.BlockPanels(false);

        // Yield until they spend points
        yield return StartCoroutine(WaitForEvent(h => _StatusView.EventPointsChanged += h));
        // The first change in spent points advances the text and releases the menu handle.
        currentText.Next();
        currentText.AutoNext(2, 4);
        PlayerHUD.Singleton.BlockHandle(false);

        yield return StartCoroutine(GameTask.WaitNext(currentText));
        
        PlayerHUD.Singleton.BlockTabs(false);
        Finish();
    }
}
