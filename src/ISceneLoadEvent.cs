// ==================================================
// <summary>シーン読み込みイベント（SceneLoaderThreadが各段階で呼ぶ）</summary>
// ==================================================
public interface ISceneLoadEvent
{
    // 最初読み込み開始
    void LoadFirst();

    // 読み込み開始
    void LoadStart();

    // 読み込みエフェクト（終わったらtrue）
    bool LoadEffectIn();

    // 読み込みエフェクト（終わったらtrue）
    bool LoadEffectOut();

    // 読み込み待機（終わったらtrue）
    bool LoadEffectIdle();

    // 読み込み終了
    void LoadEnd();
}
