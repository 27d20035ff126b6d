namespace Fentedor.LotteryMoudle
{
    /// <summary>
    /// The reader the module's config data is read with.
    /// </summary>
    public enum EDataReadTool
    {
        /// <summary>JSON text read with LitJson (JsonReadUtils).</summary>
        KJD_Json
    }
}
