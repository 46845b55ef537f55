using UnityEngine;

/// <summary>
/// テクスチャに点を描く（Beginで対象を決め、Endでテクスチャに反映する）
/// </summary>
public class DrawTexture2D
{
    private Texture2D texture;
    private Color[] pixels;

    public void Begin(Texture2D texture)
    {
        this.texture = texture;
        pixels = new Color[texture.width * texture.height];
    }

    public void Clear(Color color)
    {
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = color;
        }
    }

    public void SetPixel(int x, int y, Color color)
    {
        pixels[y * texture.width + x] = color;
    }

    public void End()
    {
        texture.SetPixels(pixels);
        texture.Apply();
    }
}
