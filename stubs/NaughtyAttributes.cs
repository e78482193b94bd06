// A plain stand-in for the NaughtyAttributes package, not the real one: the Button attribute only names
// the inspector button that calls its method.
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public string Text { get; }

        public ButtonAttribute(string text = null) => Text = text;
    }
}
