/*
 * Defines the three image-saving choices as Enumeration values with ids 0 to 2.
 */
namespace Torbelio.Baselib.Enums.Common;

public class SaveImageType(int id, string name) : Enumeration(id, name)
{
    public static readonly SaveImageType None = new(0, "不保存");
    public static readonly SaveImageType Defects = new(1, "仅缺陷");
    public static readonly SaveImageType AllImages = new(2, "全部");
}
