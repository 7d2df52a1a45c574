// Stand-in for PlayMaker (HutongGames.PlayMaker.RequiredFieldAttribute, CheckForComponentAttribute): inspector hints on action fields.
using System;

namespace HutongGames.PlayMaker
{
    [AttributeUsage(AttributeTargets.Field)]
    public class RequiredFieldAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class CheckForComponentAttribute : Attribute
    {
        public CheckForComponentAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }
    }
}
