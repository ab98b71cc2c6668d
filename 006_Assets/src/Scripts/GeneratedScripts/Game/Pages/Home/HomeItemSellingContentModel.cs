namespace BrateVo.DotRike.Pages.Home
{
    using GeneratedCommon.Data;

    public class HomeItemSellingContentModel : BindableBase
    {
        public string Name { get; private set; }

        public int Price { get; private set; }
    }
}
