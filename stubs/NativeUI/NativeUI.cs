// Stand-in for the NativeUI library: only UIMenu.GetScreenResolutionMantainRatio, Sprite and
// UIResText as the script calls them, drawing through the host stand-in's natives.
using System.Drawing;
using GTA;
using GTA.Native;

namespace NativeUI
{
    public class UIMenu
    {
        /// <summary>The screen scaled to a height of 1080, keeping its aspect ratio.</summary>
        public static SizeF GetScreenResolutionMantainRatio()
        {
            Size screen = Game.ScreenResolution;
            return new SizeF(1080f * screen.Width / screen.Height, 1080f);
        }
    }

    public class Sprite
    {
        readonly string dictionary, name;
        readonly Point position;
        readonly Size size;
        readonly float heading;
        readonly Color color;

        public Sprite(string textureDict, string textureName, Point position, Size size, float heading, Color color)
        {
            dictionary = textureDict;
            name = textureName;
            this.position = position;
            this.size = size;
            this.heading = heading;
            this.color = color;
        }

        /// <summary>Draws one frame, centred on the sprite's box, in screen fractions.</summary>
        public void Draw()
        {
            if (!Function.Call<bool>(Hash.HAS_STREAMED_TEXTURE_DICT_LOADED, dictionary))
                Function.Call(Hash.REQUEST_STREAMED_TEXTURE_DICT, dictionary, true);
            float width = UIMenu.GetScreenResolutionMantainRatio().Width;
            Function.Call(Hash.DRAW_SPRITE, dictionary, name, (position.X + size.Width / 2f) / width, (position.Y + size.Height / 2f) / 1080f,
                size.Width / width, size.Height / 1080f, heading, (int)color.R, (int)color.G, (int)color.B, (int)color.A);
        }
    }

    public class UIResText
    {
        public enum Alignment { Left, Centered, Right }

        readonly string caption;
        readonly Point position;
        readonly float scale;
        readonly Color color;
        readonly GTA.Font font;
        readonly Alignment justify;

        public UIResText(string caption, Point position, float scale, Color color, GTA.Font font, Alignment justify)
        {
            this.caption = caption;
            this.position = position;
            this.scale = scale;
            this.color = color;
            this.font = font;
            this.justify = justify;
        }

        /// <summary>Draws one frame of the caption, in screen fractions.</summary>
        public void Draw()
        {
            float width = UIMenu.GetScreenResolutionMantainRatio().Width;
            Function.Call(Hash.SET_TEXT_FONT, (int)font);
            Function.Call(Hash.SET_TEXT_SCALE, 1f, scale);
            Function.Call(Hash.SET_TEXT_COLOUR, (int)color.R, (int)color.G, (int)color.B, (int)color.A);
            // This stub handles only Centered alignment. Right draws as if left-aligned, where
            // NativeUI right-justifies the caption.
            if (justify == Alignment.Centered) Function.Call(Hash.SET_TEXT_CENTRE, true);
            Function.Call(Hash.SET_TEXT_ENTRY, "STRING");
            Function.Call(Hash.ADD_TEXT_COMPONENT_SUBSTRING_PLAYER_NAME, caption);
            Function.Call(Hash.DRAW_TEXT, position.X / width, position.Y / 1080f);
        }
    }
}
