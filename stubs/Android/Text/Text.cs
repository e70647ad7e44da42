// Stand-in for Android.Text (Mono.Android): input types, truncation and the text-change event data.
using System;
using System.Collections.Generic;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 0x1,
        ClassNumber = 0x2,
        ClassPhone = 0x3,
        TextVariationEmailAddress = 0x20,
        TextVariationPassword = 0x80,
        NumberFlagDecimal = 0x2000,
        TextFlagCapSentences = 0x4000
    }

    public class TextUtils : Java.Lang.Object
    {
        /// <summary>
        /// Only Start, Middle and End exist here; Android also has Marquee.
        /// </summary>
        public sealed class TruncateAt : Java.Lang.Object
        {
            TruncateAt(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public static TruncateAt Start { get; } = new TruncateAt("START");

            public static TruncateAt Middle { get; } = new TruncateAt("MIDDLE");

            public static TruncateAt End { get; } = new TruncateAt("END");

            public override string ToString() => Name;
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public IEnumerable<char> Text { get; }

        public int Start { get; }

        public int BeforeCount { get; }

        public int AfterCount { get; }
    }
}
