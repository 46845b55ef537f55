/// <summary>
/// ステージのデータクラス
/// </summary>
public class StageDataClass
{
    public int categoryID;
    public string theme;
    public string themeEn;
    public int sizeID;
    /// <summary>
    /// The stage grid; the constructors store the caller's array reference, so later changes to
    /// that array show here.
    /// </summary>
    public int[,] stageData;
    public int level;

    public StageDataClass(int categoryID, string theme, int sizeID, int[,] stageData, int level)
    {
        this.categoryID = categoryID;
        this.theme = theme;
        // This overload leaves themeEn empty, while the six-argument overload takes it as an
        // argument.
        themeEn = string.Empty;
        this.sizeID = sizeID;
        this.stageData = stageData;
        this.level = level;
    }

    public StageDataClass(int categoryID, string theme, string themeEn, int sizeID, int[,] stageData, int level)
    {
        this.categoryID = categoryID;
        this.theme = theme;
        this.themeEn = themeEn;
        this.sizeID = sizeID;
        this.stageData = stageData;
        this.level = level;
    }
}
