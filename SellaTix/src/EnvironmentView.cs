/*
 * Finds the child objects named "door_top" and "door_bottom" in Awake and caches their Animators.
 * Callers then open or close either door by setting that Animator's "Open" bool, and the
 * configured open or close sound plays unless silent is set. Awake must run before the door
 * methods, and a name with no match leaves its Animator null.
 */
using UnityEngine;


public class EnvironmentView : EnvironmentViewBase
{
    [SerializeField]
    protected string _SFXOpen;
    [SerializeField]
    protected string _SFXClose;

    protected Animator _AnimTop;
    protected Animator _AnimBottom;

    public override void Bind()
    {
        base.Bind();
    }

    public override void Awake()
    {
        base.Awake();

        // GetComponentsInChildren also returns this object's own Transform, and if several objects
        // share a name, the last one found wins.
        foreach (Transform xform in gameObject.GetComponentsInChildren<Transform>())
        {
            if ("door_top" == xform.gameObject.name)
            {
                _AnimTop = xform.GetComponent<Animator>();
            } 
            else if ("door_bottom" == xform.gameObject.name)
            {
                _AnimBottom = xform.GetComponent<Animator>();
            }
        }
    }

    public void AnimateDoorTop(bool open, bool silent = false)
    {
        AnimateDoor(_AnimTop, open, silent);
    }

    public void AnimateDoorBottom(bool open, bool silent = false)
    {
        AnimateDoor(_AnimBottom, open, silent);
    }

    protected void AnimateDoor(Animator anim, bool open, bool silent)
    {
        anim.SetBool("Open", open);

        if (!silent)
        {
            if (open)
            {
                MasterAudio.PlaySound(_SFXOpen);
            }
            else
            {
                MasterAudio.PlaySound(_SFXClose);
            }
        }
    }
}
