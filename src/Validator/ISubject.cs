/*
 * Declares the state a validator shares with its container: group, pass and ignore flags, error
 * messages, client ID and client-side script pieces.
 */
using System.Collections.Generic;

namespace Validator
{
    //验证元素的主题
    public interface ISubject
    {
        bool Required { get; set; }

        string GroupName { get; set; }

        bool IsPass { get; }

        bool Ignore { get; set; }

        List<string> ErrorMessageList { get; set; }

        string CurrentError { get; set; }

        List<string> JsonList { get; set; }

        string JsonString { get; set; }

        string ClientID { get; set; }

        string CustomErrorID { get; set; }
    }
}
