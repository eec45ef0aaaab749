namespace ZenvoRo.Shared.Models
{
    /// <summary>
    /// A partner's brand colours ("colors" in the partner JSON); primary becomes
    /// AppDetail.HexColor1 when the app switches to that partner.
    /// </summary>
    public class PartnerColors
    {
        public string primary { get; set; }
    }
}
