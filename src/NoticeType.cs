/// <summary>
/// Kind of a notice row: an event, or a plain notice (NoticeGridItem picks the icon).
/// </summary>
public enum NoticeType
{
    active = 0,     // 活动
    notice,         // 公告
}
