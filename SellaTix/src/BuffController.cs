// Controller class for the Buff Instance View Model

public class BuffController : BuffControllerBase
{
    public override void InitializeBuff(BuffViewModel buff)
    {

    }

    /// <summary>
    /// A buff with the same name already on the target is dismissed before the new one is applied,
    /// so this path leaves at most one buff of that name on the target.
    /// </summary>
    public override void Activate(BuffViewModel buff, EntityViewModel target)
    {
        BuffViewModel current = target.GetBuff(buff.Name);
        if (null != current)
        {
            current.Dismiss();
        }

        buff.Target = target;
        buff.Apply();

        base.Activate(buff, target);
    }
}
