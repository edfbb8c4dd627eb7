using UnityEngine;

/// <summary>
/// A team's coat of arms: up to three layers, each a colour painted through a texture.
/// </summary>
public class Blazon : MonoBehaviour {
    public Color[] teamColors;
    public Texture2D[] teamTextures = new Texture2D[3];

    private Texture2D blazon;

    /// <summary>
    /// Paints layer 0, 1, 2 in turn: teamColors[i] goes over the result where teamTextures[i] is
    /// set (its alpha times its grayscale is the mask). A missing texture paints everything on
    /// layer 0 and nothing on the others.
    /// </summary>
    public Texture2D MakeTexture() {
        int w = 32;
        int h = 32;
        foreach (Texture2D t in teamTextures) {
            if (t != null) {
                w = t.width;
                h = t.height;
                break;
            }
        }

        Color[] pixels = new Color[w * h];
        for (int i = 0; i < 3; i++) {
            Texture2D t = teamTextures[i];
            if (t == null && i > 0) {
                continue;
            }

            for (int y = 0; y < h; y++) {
                for (int x = 0; x < w; x++) {
                    float mask = 1;
                    if (t != null) {
                        Color p = t.GetPixel(x * t.width / w, y * t.height / h);
                        mask = p.a * p.grayscale;
                    }
                    pixels[y * w + x] = Color.Lerp(pixels[y * w + x], teamColors[i], mask);
                }
            }
        }

        Texture2D tex = new Texture2D(w, h);
        tex.SetPixels(pixels);
        tex.Apply();
        return tex;
    }

    // BlazonSetter applies it to a renderer.
    public void SetBlazon(Texture2D tex) {
        blazon = tex;
    }

    public Texture2D GetBlazon() {
        return blazon;
    }
}
