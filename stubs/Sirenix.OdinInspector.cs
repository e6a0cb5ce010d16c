// Stand-in for Sirenix Odin Inspector's attributes: inspector-only markers that keep their arguments and change nothing at run time.
using System;

namespace Sirenix.OdinInspector
{
    /// <summary>Puts a member in a collapsible group; expanded says whether the group starts open.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class FoldoutGroupAttribute : Attribute
    {
        public readonly string GroupName;
        public readonly bool Expanded;

        public FoldoutGroupAttribute(string groupName) : this(groupName, true) { }
        public FoldoutGroupAttribute(string groupName, bool expanded) { GroupName = groupName; Expanded = expanded; }
    }

    /// <summary>A heading above a member. Written both as [Title] and as [TitleAttribute], which C# resolves to this one class.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class TitleAttribute : Attribute
    {
        public readonly string Title;
        public readonly string Subtitle;

        public TitleAttribute(string title) : this(title, null) { }
        public TitleAttribute(string title, string subtitle) { Title = title; Subtitle = subtitle; }
    }

    /// <summary>Groups the members that follow under a heading.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class TitleGroupAttribute : Attribute
    {
        public readonly string Title;

        public TitleGroupAttribute(string title) { Title = title; }
    }

    /// <summary>Draws members of one group inside a box, with or without its label.</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class BoxGroupAttribute : Attribute
    {
        public readonly string GroupName;
        public readonly bool ShowLabel;
        public readonly bool CenterLabel;

        public BoxGroupAttribute(string group, bool showLabel = true, bool centerLabel = false)
        {
            GroupName = group;
            ShowLabel = showLabel;
            CenterLabel = centerLabel;
        }
    }

    /// <summary>Draws an enum field as a row of buttons.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class EnumToggleButtonsAttribute : Attribute
    {
    }
}
