/*
 * Selects where the page script is written: header, form, or nowhere.
 */
namespace Validator
{
    /// <summary>
    /// 写入脚本的范围
    /// </summary>
    public enum FormOrHeader : byte
    {
        Header,
        Form,
        Null
    }

}
