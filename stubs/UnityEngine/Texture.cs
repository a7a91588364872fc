// Stand-in for Unity's textures, sprites and shaders: sizes and names only, no pixels.
using System;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }
    public enum SpriteMeshType { FullRect }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        /// <summary>
        /// Empty in this stub; Unity copies pixels from the active render target into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        // Takes the size from a PNG header; other bytes are refused.
        public bool LoadImage(byte[] data)
        {
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            // Unity also decodes JPG data and keeps the pixels, where this stub fails on JPG.
            if (data == null || data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(sig) || data[12] != 'I' || data[13] != 'H')
            {
                return false;
            }
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        Texture2D _texture;

        internal Sprite()
        {
        }

        public Texture2D texture => _texture ??= new Texture2D { name = name };
        public Rect textureRect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            return new Sprite { _texture = texture, textureRect = rect };
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new Shader in this stub, where Unity returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
}
