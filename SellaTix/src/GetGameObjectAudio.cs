/*
 * Reads the AudioSource component of the configured GameObject into a result variable, either at
 * runtime or as generated C# code.
 */
using System.Linq;
using Invert.uBehaviours;
using UnityEngine;

[UBCategory("GameObject")]
[UBHelp(@"The  attached to this GameObject (Read Only). (null if there is none attached)")]
public class GetGameObjectAudio : UBAction
{
    [UBRequired]
    public UBGameObject _GameObject = new UBGameObject();

    [UBRequired]
    [UBRequireVariable]
    public UBObject _Result = new UBObject(typeof (AudioSource));

    protected override void PerformExecute(IUBContext context)
    {
        if (_Result != null)
        {
            // GetComponent yields null when no AudioSource is attached, so the result is then set
            // to null.
            _Result.SetValue(context, _GameObject.GetValue(context).GetComponent<AudioSource>());
        }
    }

    public override string ToString()
    {
        return string.Format("Get audio from {0}", _GameObject.ToString(RootContainer));
    }

    public override void WriteCode(IUBCSharpGenerator sb)
    {
        // The generated code reads the GameObject's audio property rather than calling
        // GetComponent.
        sb.AppendExpression(@"#_Result# = #_GameObject#.audio");
    }
}
