// Stand-in for the uBehaviours visual scripting library: actions, variables and a context that holds their values.
using System;
using System.Collections.Generic;

namespace Invert.uBehaviours
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UBCategoryAttribute : Attribute
    {
        public UBCategoryAttribute(string category) { Category = category; }
        public string Category { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class UBHelpAttribute : Attribute
    {
        public UBHelpAttribute(string text) { Text = text; }
        public string Text { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class UBRequiredAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class UBRequireVariableAttribute : Attribute
    {
    }

    /// <summary>Where the values of the variables live while actions run.</summary>
    public interface IUBContext
    {
        object GetValue(UBVariableBase variable);
        void SetValue(UBVariableBase variable, object value);
    }

    public class UBContext : IUBContext
    {
        private readonly Dictionary<UBVariableBase, object> _values = new Dictionary<UBVariableBase, object>();

        public object GetValue(UBVariableBase variable)
        {
            object value;
            return _values.TryGetValue(variable, out value) ? value : variable.LiteralValue;
        }

        public void SetValue(UBVariableBase variable, object value)
        {
            _values[variable] = value;
        }
    }

    public interface IUBCSharpGenerator
    {
        void AppendExpression(string expression);
    }

    public abstract class UBVariableBase
    {
        /// <summary>The variable's name; without one it stands for its literal value.</summary>
        public string Name;
        public object LiteralValue;

        public virtual string ToString(object container)
        {
            return string.IsNullOrEmpty(Name) ? Convert.ToString(LiteralValue) : Name;
        }
    }

    public class UBVariable<T> : UBVariableBase
    {
        public T GetValue(IUBContext context)
        {
            return (T)context.GetValue(this);
        }

        public void SetValue(IUBContext context, T value)
        {
            context.SetValue(this, value);
        }
    }

    public class UBObject : UBVariable<UnityEngine.Object>
    {
        public UBObject(Type objectType) { ObjectType = objectType; }

        public Type ObjectType { get; private set; }

        public T GetValueAs<T>(IUBContext context) where T : UnityEngine.Object
        {
            return GetValue(context) as T;
        }
    }

    public class UBGameObject : UBVariable<UnityEngine.GameObject>
    {
    }

    public abstract class UBAction
    {
        /// <summary>The sheet or behaviour that holds this action.</summary>
        public object RootContainer { get; set; }

        public void Execute(IUBContext context)
        {
            PerformExecute(context);
        }

        protected abstract void PerformExecute(IUBContext context);

        public virtual void WriteCode(IUBCSharpGenerator sb)
        {
        }
    }
}
