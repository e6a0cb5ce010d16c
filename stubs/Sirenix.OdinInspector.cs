// Stand-in for Sirenix Odin Inspector's attributes: inspector-only markers that change nothing at run time.
using System;

namespace Sirenix.OdinInspector
{
    /// <summary>Puts a member in a collapsible group; expanded says whether the group starts open.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class FoldoutGroupAttribute : Attribute
    {
        public FoldoutGroupAttribute(string groupName) { }
        public FoldoutGroupAttribute(string groupName, bool expanded) { }
    }

    /// <summary>A heading above a member. Written both as [Title] and as [TitleAttribute], which C# resolves to this one class.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class TitleAttribute : Attribute
    {
        public TitleAttribute(string title) { }
        public TitleAttribute(string title, string subtitle) { }
    }

    /// <summary>Groups the members that follow under a heading.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class TitleGroupAttribute : Attribute
    {
        public TitleGroupAttribute(string title) { }
    }

    /// <summary>Draws members of one group inside a box, with or without its label.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string group, bool showLabel = true, bool centerLabel = false) { }
    }

    /// <summary>Draws an enum field as a row of buttons.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class EnumToggleButtonsAttribute : Attribute
    {
    }
}
