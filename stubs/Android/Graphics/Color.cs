// Stand-in for Android.Graphics.Color (Mono.Android): an ARGB colour that converts to and from int.
using System;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb)
        {
            A = (byte)(argb >> 24);
            R = (byte)(argb >> 16);
            G = (byte)(argb >> 8);
            B = (byte)argb;
        }

        public Color(byte r, byte g, byte b, byte a = 255)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public byte R { get; set; }

        public byte G { get; set; }

        public byte B { get; set; }

        public byte A { get; set; }

        public static Color Black => new Color(unchecked((int)0xFF000000));

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public static Color Transparent => new Color(0);

        public static Color DeepPink => new Color(unchecked((int)0xFFFF1493));

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;

        /// <summary>Parses "#RRGGBB" or "#AARRGGBB".</summary>
        public static Color ParseColor(string colorString)
        {
            // Android also accepts colour names such as red or gray; this stub throws for any
            // name, and throws ArgumentException rather than IllegalArgumentException.
            if (colorString == null || !colorString.StartsWith("#") || (colorString.Length != 7 && colorString.Length != 9))
            {
                throw new ArgumentException("Unknown color");
            }
            // Non-hex digits throw FormatException here.
            var value = uint.Parse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (colorString.Length == 7)
            {
                value |= 0xFF000000;
            }
            return new Color(unchecked((int)value));
        }

        public static implicit operator int(Color color) => color.ToArgb();

        public override string ToString() => "#" + ToArgb().ToString("X8");
    }
}
