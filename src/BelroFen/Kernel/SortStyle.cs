/*
 * One sort level: the field to order by and its direction, defaulting to None, descending.
 */
#region using
#endregion
namespace BelroFen.Kernel
{
    public class SortStyle
    {
        public SortType SortType;
        public bool Ascending;

        public SortStyle()
        {
            //所有项目的默认值
            SortType = SortType.None;
            Ascending = false;
        }
    }
}
