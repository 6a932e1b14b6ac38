namespace evdetro.Droid
{
    /// <summary>
    /// Ids of the layout and view that SecondActivity uses; the Resources folder they come from is
    /// not in the tree.
    /// </summary>
    public partial class Resource
    {
        public partial class Layout
        {
            public const int Main = 2131427328;
        }

        public partial class Id
        {
            public const int tvCount = 2131230720;
        }
    }
}
