// Stand-in for XNA Framework 3.1 (not the real XNA): a renderer that draws with System.Drawing onto
// the back buffer, a bitmap the size of the window. Textures are PNG files, fonts are system fonts.
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Xml.Linq;
using Bitmap = System.Drawing.Bitmap;
using DrawingGraphics = System.Drawing.Graphics;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Only None is defined in this stub, and every Draw here ignores the effects argument; XNA
    /// also has FlipHorizontally and FlipVertically and mirrors the sprite with them.
    /// </summary>
    public enum SpriteEffects { None }

    public struct Color
    {
        public byte R;
        public byte G;
        public byte B;
        public byte A;

        public Color(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
            A = 255;
        }

        public Color(float r, float g, float b)
            : this(ToByte(r), ToByte(g), ToByte(b))
        {
        }

        public Color(Color rgb, float alpha)
        {
            this = rgb;
            A = ToByte(alpha);
        }

        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color LightGreen { get { return new Color(144, 238, 144); } }

        static byte ToByte(float value) { return (byte)Math.Round(MathHelper.Clamp(value, 0, 1) * 255); }

        internal System.Drawing.Color ToDrawing() { return System.Drawing.Color.FromArgb(A, R, G, B); }
    }

    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }
    }

    public struct Viewport
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        /// <summary>No television here: the whole viewport is safe.</summary>
        public Rectangle TitleSafeArea { get { return new Rectangle(X, Y, Width, Height); } }
    }

    public class RenderState
    {
        public bool ScissorTestEnable { get; set; }
    }

    public class GraphicsAdapter
    {
        static readonly GraphicsAdapter defaultAdapter = new GraphicsAdapter();

        public static GraphicsAdapter DefaultAdapter { get { return defaultAdapter; } }

        /// <summary>Wider than 3:2, read from the display; 1280x720 where there is none.</summary>
        public bool IsWideScreen
        {
            get
            {
                System.Drawing.Size size = HasDisplay() ? DisplaySize() : new System.Drawing.Size(1280, 720);
                return size.Width * 2 > size.Height * 3;
            }
        }

        static bool HasDisplay()
        {
            return Environment.OSVersion.Platform != PlatformID.Unix || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"));
        }

        static System.Drawing.Size DisplaySize() { return System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size; }
    }

    public class GraphicsDevice
    {
        internal readonly Bitmap BackBuffer;
        internal readonly DrawingGraphics Surface;

        internal GraphicsDevice(int width, int height)
        {
            BackBuffer = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
            Surface = DrawingGraphics.FromImage(BackBuffer);
            Surface.InterpolationMode = InterpolationMode.NearestNeighbor;
            Surface.PixelOffsetMode = PixelOffsetMode.Half;
            Surface.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            Viewport = new Viewport { Width = width, Height = height };
            RenderState = new RenderState();
        }

        public Viewport Viewport { get; private set; }
        public RenderState RenderState { get; private set; }
        public Rectangle ScissorRectangle { get; set; }

        public void Clear(Color color)
        {
            Surface.ResetClip();
            Surface.Clear(color.ToDrawing());
        }
    }

    public class Texture2D
    {
        internal readonly Bitmap Bitmap;
        internal readonly int Scale;

        internal Texture2D(string file)
        {
            using (Bitmap image = new Bitmap(file))
            {
                Width = image.Width;
                Height = image.Height;
                // libgdiplus blurs a small image that it stretches: a small one is kept enlarged, pixel by pixel
                Scale = Math.Max(1, 32 / Math.Min(Width, Height));
                Bitmap = new Bitmap(Width * Scale, Height * Scale, PixelFormat.Format32bppPArgb);
                if (Scale == 1)
                {
                    using (DrawingGraphics g = DrawingGraphics.FromImage(Bitmap)) g.DrawImage(image, 0, 0, Width, Height);
                }
                else
                {
                    for (int x = 0; x < Bitmap.Width; x++)
                    {
                        for (int y = 0; y < Bitmap.Height; y++) Bitmap.SetPixel(x, y, image.GetPixel(x / Scale, y / Scale));
                    }
                }
            }
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    /// <summary>A font read from an XNA .spritefont description (FontName, Size, Style) and drawn with that system font.</summary>
    public class SpriteFont
    {
        internal static readonly System.Drawing.StringFormat Format = MakeFormat();
        static readonly DrawingGraphics measure = DrawingGraphics.FromImage(new Bitmap(1, 1));
        internal readonly System.Drawing.Font Font;

        internal SpriteFont(string file)
        {
            XElement description = XDocument.Load(file).Descendants("Asset").First();
            string style = (string)description.Element("Style") ?? "Regular";
            float points = float.Parse((string)description.Element("Size"), System.Globalization.CultureInfo.InvariantCulture);
            Font = new System.Drawing.Font((string)description.Element("FontName"), points * 96f / 72f,
                (System.Drawing.FontStyle)Enum.Parse(typeof(System.Drawing.FontStyle), style), System.Drawing.GraphicsUnit.Pixel);
            LineSpacing = Font.Height;
        }

        public int LineSpacing { get; private set; }

        public Vector2 MeasureString(string text)
        {
            // Null text gives Vector2.Zero in this stub, unlike XNA, which throws
            // ArgumentNullException.
            if (string.IsNullOrEmpty(text)) return Vector2.Zero;
            System.Drawing.SizeF size;
            lock (measure) size = measure.MeasureString(text, Font, System.Drawing.PointF.Empty, Format);
            return new Vector2(size.Width, Math.Max(size.Height, LineSpacing * text.Split('\n').Length));
        }

        static System.Drawing.StringFormat MakeFormat()
        {
            System.Drawing.StringFormat format = (System.Drawing.StringFormat)System.Drawing.StringFormat.GenericTypographic.Clone();
            format.FormatFlags |= System.Drawing.StringFormatFlags.MeasureTrailingSpaces;
            return format;
        }
    }

    /// <summary>Draws at once onto the back buffer, clipped while the device's scissor test is on.</summary>
    public class SpriteBatch : IDisposable
    {
        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            GraphicsDevice = graphicsDevice;
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        /// <summary>
        /// Begin and End do nothing in this stub, so each Draw paints onto the back buffer at once
        /// and a Draw with no Begin raises no error. XNA's default deferred batch draws its sprites
        /// at End and throws when Draw comes before Begin.
        /// </summary>
        public void Begin() { }

        public void End() { }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        {
            Draw(texture, destinationRectangle, null, color);
        }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
        {
            Draw(texture, destinationRectangle, sourceRectangle, color, 0, Vector2.Zero, SpriteEffects.None, 0);
        }

        /// <summary>
        /// The effects and layerDepth arguments are ignored in this stub, so sprites overlap in
        /// call order. XNA flips by effects and orders by layerDepth when the batch sorts by depth.
        /// </summary>
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, SpriteEffects effects, float layerDepth)
        {
            Rectangle source = sourceRectangle ?? new Rectangle(0, 0, texture.Width, texture.Height);
            if (source.Width == 0 || source.Height == 0) return;
            Paint(texture, source, color, new Vector2(destinationRectangle.X, destinationRectangle.Y), rotation, origin,
                new Vector2((float)destinationRectangle.Width / source.Width, (float)destinationRectangle.Height / source.Height));
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            Paint(texture, sourceRectangle ?? new Rectangle(0, 0, texture.Width, texture.Height), color, position, rotation, origin, new Vector2(scale, scale));
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            DrawString(spriteFont, text, position, color, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            DrawString(spriteFont, text, position, color, rotation, origin, new Vector2(scale, scale), effects, layerDepth);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            // Null text draws nothing in this stub, where XNA throws ArgumentNullException.
            if (string.IsNullOrEmpty(text) || !Place(color, position, rotation, origin, scale)) return;
            using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color.ToDrawing()))
            {
                GraphicsDevice.Surface.DrawString(text, spriteFont.Font, brush, 0, 0, SpriteFont.Format);
            }
            GraphicsDevice.Surface.ResetTransform();
        }

        void Paint(Texture2D texture, Rectangle source, Color color, Vector2 position, float rotation, Vector2 origin, Vector2 scale)
        {
            if (!Place(color, position, rotation, origin, scale)) return;
            System.Drawing.Rectangle destination = new System.Drawing.Rectangle(0, 0, source.Width, source.Height);
            using (ImageAttributes attributes = new ImageAttributes())
            {
                // the tint multiplies each channel, alpha included (XNA 3.1 colours are not premultiplied)
                attributes.SetColorMatrix(new ColorMatrix { Matrix00 = color.R / 255f, Matrix11 = color.G / 255f, Matrix22 = color.B / 255f, Matrix33 = color.A / 255f });
                int k = texture.Scale;
                GraphicsDevice.Surface.DrawImage(texture.Bitmap, destination, source.X * k, source.Y * k, source.Width * k, source.Height * k, System.Drawing.GraphicsUnit.Pixel, attributes);
            }
            GraphicsDevice.Surface.ResetTransform();
        }

        /// <summary>Sets the clip and the transform that puts the origin at the position; false when nothing would show.</summary>
        bool Place(Color color, Vector2 position, float rotation, Vector2 origin, Vector2 scale)
        {
            if (color.A == 0 || scale.X == 0 || scale.Y == 0) return false;
            DrawingGraphics surface = GraphicsDevice.Surface;
            surface.ResetTransform();
            if (GraphicsDevice.RenderState.ScissorTestEnable)
            {
                Rectangle clip = GraphicsDevice.ScissorRectangle;
                surface.SetClip(new System.Drawing.Rectangle(clip.X, clip.Y, clip.Width, clip.Height));
            }
            else
            {
                surface.ResetClip();
            }
            surface.TranslateTransform(position.X, position.Y);
            surface.RotateTransform(rotation * 180f / (float)Math.PI);
            surface.ScaleTransform(scale.X, scale.Y);
            surface.TranslateTransform(-origin.X, -origin.Y);
            return true;
        }

        /// <summary>
        /// Dispose does nothing in this stub, so the batch stays usable afterwards; XNA frees the
        /// batch's resources.
        /// </summary>
        public void Dispose() { }
    }
}
