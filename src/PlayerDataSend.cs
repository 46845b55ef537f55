/*
 * Kept across scene loads, it sends one player record built from saved totals at start unless
 * sending is disabled, then adds elapsed frame time to the saved play time every frame.
 */
using JALNEDOR.PlayerData;
using UnityEngine;

public class PlayerDataSend : MonoBehaviour
{
    float timer;
    PlayerData playerData;

    void Start()
    {
        DontDestroyOnLoad(gameObject);

        // Counting starts from the saved total, so play time accumulates across sessions.
        timer = SaveData.TotalPlayTime;

        if (MainManager.User.GenerateId != string.Empty)
        {
            playerData = new PlayerData(MainManager.User.GenerateId, Application.version, SystemInfo.deviceModel);
            playerData.name = string.Empty;
            playerData.play_count = SaveData.TotalPlayCount;
            playerData.clear_count = SaveData.TotalClearCount;
            playerData.play_time = SaveData.TotalPlayTime;
            playerData.ui_setting = SaveData.ControllerMode;

            if (!GameController.DataNotSend)
            {
                //プレイヤーデータ送信
                PlayerData p = playerData;
                PlayerDataManager.Send(p.generate_id, p.name, p.appVer, p.model, p.play_count, p.clear_count, p.play_time, p.ui_setting, null, null);
            }
        }
    }

    void Update()
    {
        timer += Time.deltaTime;

        // The total is stored as whole seconds while timer keeps the fraction; 12.7 seconds saves
        // 12.
        SaveData.TotalPlayTime = (int)timer;
    }
}
