/*
 * Each time the component is enabled, it renders the assigned camera into a temporary
 * RenderTexture with 24-bit depth and 8x antialiasing, sized to a target texture. It reads that
 * image back into an RGB24 Texture2D and writes it as a PNG under Resources/SavePng inside
 * Application.dataPath, the project's Assets folder in the editor. When newSave is set, it first
 * captures at RenderTextureNew's size into SavedScreen-1.png. It then always captures at
 * RenderTextureRef's size into SavedScreen followed by Number. After the camera renders,
 * OnPostRender deactivates the camera's GameObject.
 */
using UnityEngine;

/// <summary>
/// 保存先はResources以下のSavePngフォルダ
/// </summary>
public class SaveRenderTextureToPng : MonoBehaviour
{
    /// <summary>
    /// Must be assigned. Its targetTexture is temporarily replaced by each capture and cleared
    /// afterwards.
    /// </summary>
    public Camera camera;
    public RenderTexture RenderTextureRef;
    public RenderTexture RenderTextureNew;
    public bool newSave;
    /// <summary>
    /// Becomes the file-name suffix of the reference capture; for example 3 writes
    /// SavedScreen3.png, and reusing a number overwrites that file.
    /// </summary>
    public int Number;
    private void OnEnable()
    {
        if (newSave)
        {
            //新しい画像撮る------------------------------
            var w = RenderTextureNew.width;
            var h = RenderTextureNew.height;
            // レンダリング結果を保持するためのRenderTexture
            RenderTexture rt = new RenderTexture(w, h, 24);
            rt.antiAliasing = 8;  //アンチエイリアスの適応
                                  // Textureフォーマットは出力画像によって適宜変更する必要がある
                                  // テクスチャ生成
            camera.targetTexture = rt;  // 描画結果がrtにレンダリングされる
            var tex = new Texture2D(w, h, TextureFormat.RGB24, false);

            // Rendering explicitly right after targetTexture is set draws this frame into rt.
            // ReadPixels copies from RenderTexture.active, which is why rt is made active before
            // the read.
            camera.Render();
            RenderTexture.active = rt;
            tex.ReadPixels(new Rect(0, 0, w, h), 0, 0);

            // The camera target and the active texture are both cleared before rt is destroyed, so
            // neither is left pointing at a destroyed texture.
            camera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            var bytes = tex.EncodeToPNG();

            //画像差し替えに行きます---------------------------
            var tex2 = new Texture2D(RenderTextureNew.width, RenderTextureNew.height, TextureFormat.RGB24, false);
            RenderTexture.active = RenderTextureNew;
            tex2.ReadPixels(new Rect(0, 0, RenderTextureNew.width, RenderTextureNew.height), 0, 0);
            tex2.Apply();
            // Concatenating the literal -1 gives "SavedScreen-1.png", so every new capture
            // overwrites the same file.
            System.IO.File.WriteAllBytes(Application.dataPath + "/Resources/SavePng/SavedScreen" + -1 + ".png", bytes);
            Destroy(tex);
            Destroy(tex2);

            //新しい画像撮り終わり-------------------
        }

        //リファレンス画像撮る------------------------------
        {
            var w = RenderTextureRef.width;
            var h = RenderTextureRef.height;
            // レンダリング結果を保持するためのRenderTexture
            RenderTexture rt = new RenderTexture(w, h, 24);
            rt.antiAliasing = 8;  //アンチエイリアスの適応
                                  // Textureフォーマットは出力画像によって適宜変更する必要がある
                                  // テクスチャ生成
            camera.targetTexture = rt;  // 描画結果がrtにレンダリングされる
            var tex = new Texture2D(w, h, TextureFormat.RGB24, false);

            camera.Render();
            RenderTexture.active = rt;
            // Same steps as the first capture block, but sized to RenderTextureRef.
            tex.ReadPixels(new Rect(0, 0, w, h), 0, 0);

            camera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            var bytes = tex.EncodeToPNG();

            //画像差し替えに行きます---------------------------
            var tex2 = new Texture2D(RenderTextureRef.width, RenderTextureRef.height, TextureFormat.RGB24, false);
            RenderTexture.active = RenderTextureRef;
            tex2.ReadPixels(new Rect(0, 0, RenderTextureRef.width, RenderTextureRef.height), 0, 0);
            tex2.Apply();
            // Written to the same folder as the new capture, with Number as the suffix.
            System.IO.File.WriteAllBytes(Application.dataPath + "/Resources/SavePng/SavedScreen" + Number + ".png", bytes);
            Destroy(tex);
            Destroy(tex2);

            //レファレンス画像撮り終わり-------------------
        }
    }
    /// <summary>
    /// Unity calls this only for a script on a camera's GameObject, after that camera renders.
    /// Deactivating the object stops further rendering from that camera.
    /// </summary>
    private void OnPostRender()
    {
        camera.gameObject.SetActive(false);
    }
}
