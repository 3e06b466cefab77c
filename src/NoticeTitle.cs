/// <summary>
/// Badge of a notice row; any other value shows none (NoticeGridItem).
/// </summary>
public enum NoticeTitle
{
    hot = 0,
    news,
}
