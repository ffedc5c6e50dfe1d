// Stand-in for the OneLine inspector plug-in: attributes only (in the editor they drew a field on one line).
using System;

namespace OneLine
{
    public enum LineHeader { None, Short }

    [AttributeUsage(AttributeTargets.Field)]
    public class OneLineAttribute : Attribute { public LineHeader Header; }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideLabelAttribute : Attribute { }
}
