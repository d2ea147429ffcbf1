/*
 * A uBehaviours action that takes the Component held in _Component, looks up the Rigidbody on the
 * same GameObject and assigns it to _Result; ToString and WriteCode supply its display text and
 * generated code.
 */
using System;
using TalviTec.GameCardSdk;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Invert.uBehaviours;

[UBCategoryAttribute("Component")]
[UBHelpAttribute("The  attached to this  (null if there is none attached).")]
public class GetComponentRigidbody : UBAction
{
    [UBRequiredAttribute()]
    public UBObject _Component = new UBObject(typeof(UnityEngine.Component));
    [UBRequireVariableAttribute()]
    [UBRequiredAttribute()]
    public UBObject _Result = new UBObject(typeof(UnityEngine.Rigidbody));
    public GetComponentRigidbody()
    {
    }
    protected override void PerformExecute(IUBContext context)
    {
        // The object cast makes this a reference check that ignores any overloaded equality on
        // UBObject.
        if ((object)_Result != null)
        {
            _Result.SetValue(context, _Component.GetValueAs<UnityEngine.Component>(context).GetComponent<UnityEngine.Rigidbody>());
        }
    }
    public override string ToString()
    {
        return string.Format("Get rigidbody from {0}", _Component.ToString(RootContainer));
    }

    public override void WriteCode(IUBCSharpGenerator sb)
    {
        // Generated code reads the rigidbody property instead of calling GetComponent.
        sb.AppendExpression("#_Result# = #_Component#.rigidbody");
    }
}
