// Stand-in for XNA Framework 3.1 (not the real XNA): content read from plain files under
// RootDirectory beside the program, in place of XNA's compiled .xnb files: Texture2D from .png,
// SpriteFont from .spritefont, SoundEffect from .wav, any other type from .xml with XmlSerializer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
    }

    public class ContentManager : IDisposable
    {
        readonly Dictionary<string, object> loaded = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ContentManager()
        {
            RootDirectory = "";
        }

        public string RootDirectory { get; set; }

        /// <summary>Loads an asset once; later calls with its name hand back the same object, as XNA does.</summary>
        public virtual T Load<T>(string assetName)
        {
            object asset;
            if (!loaded.TryGetValue(assetName, out asset))
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RootDirectory, assetName.Replace('\\', Path.DirectorySeparatorChar));
                if (typeof(T) == typeof(Texture2D)) asset = new Texture2D(Existing(path + ".png"));
                else if (typeof(T) == typeof(SpriteFont)) asset = new SpriteFont(Existing(path + ".spritefont"));
                else if (typeof(T) == typeof(SoundEffect))
                {
                    Existing(path + ".wav");
                    asset = new SoundEffect();
                }
                else
                {
                    using (Stream file = File.OpenRead(Existing(path + ".xml"))) asset = new XmlSerializer(typeof(T)).Deserialize(file);
                }
                loaded[assetName] = asset;
            }
            return (T)asset;
        }

        static string Existing(string file)
        {
            if (!File.Exists(file)) throw new ContentLoadException("Error loading \"" + file + "\". File not found.");
            return file;
        }

        public void Dispose() { }
    }
}
