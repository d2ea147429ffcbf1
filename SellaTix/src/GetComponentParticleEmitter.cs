/*
 * A uBehaviours action that resolves _Component to a Component, asks its GameObject for a
 * ParticleEmitter and writes that result into the _Result variable; ToString labels the step and
 * WriteCode emits equivalent source text.
 */
using System;
using TalviTec.GameCardSdk;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Invert.uBehaviours;

[UBCategoryAttribute("Component")]
[UBHelpAttribute("The  attached to this  (null if there is none attached).")]
public class GetComponentParticleEmitter : UBAction
{
    [UBRequiredAttribute()]
    public UBObject _Component = new UBObject(typeof(UnityEngine.Component));
    [UBRequireVariableAttribute()]
    [UBRequiredAttribute()]
    public UBObject _Result = new UBObject(typeof(UnityEngine.ParticleEmitter));
    public GetComponentParticleEmitter()
    {
    }
    protected override void PerformExecute(IUBContext context)
    {
        if ((object)_Result != null)
        {
            // Unity's GetComponent yields null when no ParticleEmitter is attached, and that null
            // is stored as the result.
            _Result.SetValue(context, _Component.GetValueAs<UnityEngine.Component>(context).GetComponent<UnityEngine.ParticleEmitter>());
        }
    }
    public override string ToString()
    {
        return string.Format("Get particleEmitter from {0}", _Component.ToString(RootContainer));
    }

    public override void WriteCode(IUBCSharpGenerator sb)
    {
        // The generated line uses the particleEmitter property of the component.
        sb.AppendExpression("#_Result# = #_Component#.particleEmitter");
    }
}
