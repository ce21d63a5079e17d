namespace GameTemplateData
{
    /// <summary>
    /// A score band Min..Max of a round: Points are its three reward thresholds "a;b;c", each
    /// reward is MCountBase plus 0..MCountChange-1 of a material.
    /// </summary>
    public class GameScoreInfo : ITemplate<int>
    {
        public int ID;
        public int Min;
        public int Max;
        public string Points;
        public int MCountBase;
        public int MCountChange;

        public int GetKey()
        {
            return ID;
        }

        public void Init()
        {
        }
    }

    public class GameScoreInfoData : TemplateDict<int, GameScoreInfo>
    {
    }
}
