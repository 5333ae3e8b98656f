/*
 * Validates one value on the server through chainable rule methods, and each call also records its
 * rule as a script object-literal fragment for client-side checking. Every rule method first
 * appends its fragment to jsonList, then returns early if ignore is set, and otherwise tests
 * validateObj.ToString() and calls Reject on failure. Reject clears isPass, stores the message and
 * sets ignore, so the later rules in the chain still record their fragments but skip their server
 * test. RegClientValidator then adds the element-level entries and joins jsonList into JsonString
 * under the client ID, so it must come after every rule it should carry. Retrun hands back the
 * value only while the validator still passes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Validator
{
    /// <summary>
    /// Every server test works on validateObj.ToString(), so for a reference type a null value
    /// throws NullReferenceException in any rule that reaches its test; a null errorMessage throws
    /// as soon as ConvertToJsonElement escapes it.
    /// </summary>
    public class Validator<T> : ISubject
    {
        //验证方式是否必须
        private bool @required;

        //Json字符串
        private StringBuilder tempJsonString;

        //验证方式自定义名称
        private string name;

        //是否验证通过
        private bool isPass;

        //是否忽略内容
        private bool ignore;

        //验证对象
        private T validateObj;

        //验证组的组名称
        private string groupName;

        //验证信息列表
        private List<string> errorMessageList;

        //当前出的错误信息
        private string currentError;

        //Json字符串对象列表
        private List<string> jsonList;

        //Json字符串
        private string jsonString;

        //客户端绑定ID
        private string clientID;

        //自定义错误显示ID
        private string customErrorID;

        #region attributes
        /// <summary>
        /// IsPattern reads this when a rule runs and RegClientValidator reads it when it builds the
        /// JSON, so it must be set before both to take effect.
        /// </summary>
        public bool Required
        {
            get { return @required; }
            set { @required = value; }
        }
        
        /// <summary>
        /// 获取验证方式自定义名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 是否经过验证
        /// </summary>
        public bool IsPass
        {
            // Starts true and only Reject sets it false; nothing in this class sets it back to
            // true.
            get { return isPass; }
        }

        /// <summary>
        /// 是否忽略验证内容
        /// </summary>
        public bool Ignore
        {
            // When true, each rule still records its client fragment but skips its server test;
            // Reject, IsPattern and ValidatorContainer.Add are the places that set it.
            get { return ignore; }
            set { ignore = value; }
        }

        /// <summary>
        /// 组名称
        /// </summary>
        public string GroupName
        {
            get { return groupName; }
            set { groupName = value; }
        }

        /// <summary>
        /// 验证方式信息列表
        /// </summary>
        public List<string> ErrorMessageList
        {
            // Gets one message per Reject call; because Reject also sets ignore, a chain adds at
            // most one message unless Ignore is cleared in between.
            get { return errorMessageList; }
            set { errorMessageList = value; }
        }

        /// <summary>
        /// 当前验证出错的提示信息
        /// </summary>
        public string CurrentError
        {
            // Holds the message of the latest Reject call.
            get { return currentError; }
            set { currentError = value; }
        }

        /// <summary>
        /// 自定义错误显示ID
        /// </summary>
        public string CustomErrorID
        {
            // Filled by the three-argument RegClientValidator, which also emits it as ErrorID when
            // it is not empty.
            get { return customErrorID; }
            set { customErrorID = value; }
        }
        #endregion attributes

        #region implement ISubject
        /// <summary>
        /// Json字符串对象列表
        /// </summary>
        public List<string> JsonList
        {
            // Holds the rule fragments in call order, followed by any entries RegClientValidator
            // appends.
            get { return jsonList; }
            set { jsonList = value; }
        }

        /// <summary>
        /// Json字符串
        /// </summary>
        public string JsonString
        {
            // Stays null until RegClientValidator builds it; ValidatorContainer copies it into the
            // page script as-is.
            get { return jsonString; }
            set { jsonString = value; }
        }

        /// <summary>
        /// 初始化客户端绑定ID
        /// </summary>
        public string ClientID
        {
            // Used as the key of this validator's object in the client script.
            get { return clientID; }
            set { clientID = value; }
        }
        #endregion implement ISubject

        #region construct function

        /// <summary>
        /// The group defaults to "Default", so a container only keeps this validator active when
        /// its own group is "Default" or "_All".
        /// </summary>
        public Validator(T _validateObj)
            : this(_validateObj, "Default")
        {
        }

        /// <summary>
        /// The custom name defaults to the empty string.
        /// </summary>
        public Validator(T _validateObj, string _groupName)
            : this(_validateObj, _groupName, string.Empty)
        {
        }

        public Validator(T _validateObj, string _groupName, string _name)
        {
            validateObj = _validateObj;
            groupName = _groupName;
            ignore = false;
            // isPass starts true, so a validator with no rules, or whose rules were all skipped,
            // passes and Retrun returns its value.
            isPass = true;
            name = _name;
            jsonList = new List<string>();
            errorMessageList = new List<string>();
            // Every value is required until IsRequired(false) is called.
            required = true;
        }

        #endregion construct function

        //obj XHtml验证正则表达式
        private string[] validatorRegexs= new string[17] 
        {
            "[-|;|,|\\/|\\(|\\)|\\[|\\]|\\}|\\{|%|@|\\*|!|\\']",
            "^((2[0-4]\\d|25[0-5]|[01]?\\d\\d?)\\.){3}(2[0-4]\\d|25[0-5]|[01]?\\d\\d?)$",
            "^[-\\+]?\\d+(\\.\\d+)?$",
            "^[\\u0100-\\uFFFF]+",
            "^[A-Za-z]+$",
            "^[-\\+]?\\d+$",
            "^\\d+$",
            "^\\d+(\\.\\d+)?$",
            "^https?:\\/\\/[A-Za-z0-9]+\\.[A-Za-z0-9]+[\\/=\\?%\\-&_~`@[\\]\\':+!]*([^<>\\\"\\\"])*$",
            "^((\\(\\d{2,3}\\))|(\\d{3}\\-))?(\\(0\\d{2,3}\\)|0\\d{2,3}-)?[1-9]\\d{6,7}(\\-\\d{1,4})?$",
            "^((\\(\\d{2,3}\\))|(\\d{3}\\-))?1[3|5|8]\\d{9}$",
            "^[1-9]\\d{4,10}$",
            "^[1-9]\\d{5}$",
            "^((\\(\\d{2,3}\\))|(\\d{3}\\-))?(\\(0\\d{2,3}\\)|0\\d{2,3}-)?[1-9]\\d{6,7}(\\-\\d{1,4})?$",
            "^((\\(\\d{2,3}\\))|(\\d{3}\\-))?(\\(0\\d{2,3}\\)|0\\d{2,3}-)?[1-9]\\d{6,7}(\\-\\d{1,4})?$",
            "^((\\(\\d{2,3}\\))|(\\d{3}\\-))?(\\(0\\d{2,3}\\)|0\\d{2,3}-)?[1-9]\\d{6,7}(\\-\\d{1,4})?$",
            "^\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*$"
        };

        #region validator function

        /// <summary>
        /// SQL脚本特殊字符验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> SQL(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            // The fragment has the form Name:{Key:'value',...}; here, for example, SQL:{Msg:'bad
            // input'}. Every rule builds the same shape with its own name and keys.
            tempJsonString.Append("SQL:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            // The fragment is added before the ignore check, so the client receives every rule
            // even when the server skips its test.
            jsonList.Add(tempJsonString.ToString());

            // ignore is set by an earlier Reject, by IsPattern for a blank optional value, or by
            // ValidatorContainer.Add for a validator outside the container's group.
            if (ignore) return this;

            // This rule fails on a match, unlike the others: any single character from the bracket
            // set in pattern 0 rejects the value. It does not go through IsPattern, but a blank
            // string has none of those characters and passes.
            if (Regex.IsMatch(validateObj.ToString(), validatorRegexs[0], RegexOptions.IgnoreCase))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// IP验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> IP(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("IP:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this;

            if (!IsPattern(validatorRegexs[1]))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// 字符串长度验证
        /// </summary>
        /// <param name="min">最小长度</param>
        /// <param name="max">最大长度</param>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> Length(int min, int max, string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Min:min,Max:max,Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("Length:{");
            // Both bounds are emitted as quoted strings, for example
            // Length:{Min:'2',Max:'5',Msg:'...'}.
            tempJsonString.Append(ConvertToJsonElement("Min", min.ToString()));
            tempJsonString.Append(",");
            tempJsonString.Append(ConvertToJsonElement("Max", max.ToString()));
            tempJsonString.Append(",");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this;

            // The value is measured without going through IsPattern, so a blank optional value has
            // length 0 and is still checked against min.
            int tempNum = validateObj.ToString().Length;
            // Both bounds are inclusive. With min 2 and max 5, 'abcde' (5 characters) passes and
            // 'abcdef' (6) is rejected.
            if (tempNum > max || tempNum < min)
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// 数字范围验证
        /// </summary>
        /// <param name="min">最小范围</param>
        /// <param name="max">最大范围</param>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> Range(float min, float max, string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Min:min,Max:max,Type:'Number',Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("Range:{");
            // The bounds are written with float.ToString() under the current culture, so the
            // decimal separator follows the server's culture.
            tempJsonString.Append(ConvertToJsonElement("Min", min.ToString()));
            tempJsonString.Append(",");
            tempJsonString.Append(ConvertToJsonElement("Max", max.ToString()));
            tempJsonString.Append(",");
            tempJsonString.Append(ConvertToJsonElement("Type", "Number"));
            tempJsonString.Append(",");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this;

            // Any parse failure lands in the catch and is rejected exactly like an out-of-range
            // value.
            try
            {
                // float.Parse follows the current culture. With bounds 0 to 10, '12.5' is out of
                // range and 'abc' fails to parse, so both are rejected; a blank optional value
                // also fails to parse.
                float tempNum = float.Parse(validateObj.ToString());
                //是否超出数字范围
                if (tempNum > max || tempNum < min)
                {
                    Reject(errorMessage);
                }
            }
            catch
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// 日期范围验证
        /// </summary>
        /// <param name="min">最小范围</param>
        /// <param name="max">最大范围</param>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> Range(DateTime min, DateTime max, string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Min:min,Max:max,Type:'Date',Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("Range:{");
            // Dates are written with DateTime.ToString() under the current culture, so the client
            // receives them in the server's display format.
            tempJsonString.Append(ConvertToJsonElement("Min", min.ToString()));
            tempJsonString.Append(",");
            tempJsonString.Append(ConvertToJsonElement("Max", max.ToString()));
            tempJsonString.Append(",");
            tempJsonString.Append(ConvertToJsonElement("Type", "Date"));
            tempJsonString.Append(",");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this;

            try
            {
                // DateTime.Parse uses the current culture and the bounds are inclusive. Text that
                // does not parse, including a blank optional value, is rejected through the catch.
                DateTime tempNum = DateTime.Parse(validateObj.ToString());
                //是否超出日期范围
                if (tempNum > max || tempNum < min)
                {
                    Reject(errorMessage);
                }
            }
            catch
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// 是否和特定字符一致
        /// </summary>
        /// <param name="to">特定字符</param>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> Repeat(string to, string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ To:'特定字符',Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            // The comparison target goes to the client under the To key, for example
            // Repeat:{To:'abc',Msg:'...'}.
            tempJsonString.Append("Repeat:{");
            tempJsonString.Append(ConvertToJsonElement("To", to));
            tempJsonString.Append(",");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            // Only the client fragment is recorded: no server-side comparison is made and the
            // ignore flag is not read.
            return this;
        }

        /// <summary>
        /// 中文字符验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> Chinese(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("Chinese:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this;

            // Pattern 3 is anchored only at the start, so a value passes when its first character
            // is at or above U+0100. For example, '中abc' passes and 'abc' fails.
            if (!IsPattern(validatorRegexs[3]))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// 英文字符验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> English(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("English:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this;

            // Pattern 4 accepts only Latin letters A to Z in either case, with no spaces or
            // digits, so 'Hello' passes and 'Hello1' fails.
            if (!IsPattern(validatorRegexs[4]))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// 整数验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> Integer(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("Integer:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this; 

            // Pattern 5 accepts an optional leading + or - followed by digits, so '-42' passes and
            // '4.2' fails.
            if (!IsPattern(validatorRegexs[5]))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// 数字验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> Number(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("Number:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this;

            // Pattern 6 accepts unsigned digits only, so '-3' and '3.5' fail here even though
            // Double accepts both.
            if (!IsPattern(validatorRegexs[6]))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// 双精度浮点数验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> Double(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("Double:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this;

            // Pattern 2 accepts an optional sign, digits, and an optional dot followed by more
            // digits: '-3.5' passes, while '3.' and '.5' fail.
            if (!IsPattern(validatorRegexs[2]))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// 货币验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> Currency(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("Currency:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this; 

            // Pattern 7 is Double's pattern without the sign: '10.50' passes and '-1' fails.
            if (!IsPattern(validatorRegexs[7]))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// E-Mail验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> Email(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("Email:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this;

            if (!IsPattern(validatorRegexs[16]))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// URL验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> URL(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("URL:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this;

            if (!IsPattern(validatorRegexs[8]))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// 日期验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> Date(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("Date:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this;

            try
            {
                // Any text that DateTime.Parse accepts under the current culture passes. This rule
                // does not go through IsPattern, so a blank optional value throws in Parse and is
                // rejected.
                DateTime.Parse(validateObj.ToString());
            }
            catch
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// 电话验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> Phone(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("Phone:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this; 

            // Pattern 9 takes an optional prefix, then an optional area code starting with 0, then
            // 7 or 8 digits not starting with 0, then an optional extension; for example,
            // '010-12345678' passes.
            if (!IsPattern(validatorRegexs[9]))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// 手机验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> Mobile(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("Mobile:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this;

            // Pattern 10 takes an optional prefix followed by an 11-digit number starting with 1,
            // such as 13812345678.
            if (!IsPattern(validatorRegexs[10]))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// 手机或电话验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> MobileOrPhone(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("MobileOrPhone:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this;

            // The value passes if either pattern matches. For a blank optional value the first
            // IsPattern call sets ignore and returns true, so the && short-circuits and nothing is
            // rejected.
            if (!IsPattern(validatorRegexs[10]) && !IsPattern(validatorRegexs[9]))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// QQ验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> QQ(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("QQ:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this;

            // Pattern 11 accepts 5 to 11 digits with no leading zero, so '10001' passes and
            // '01234' fails.
            if (!IsPattern(validatorRegexs[11]))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// 邮编验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> Zip(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("Zip:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this; 

            // Pattern 12 accepts exactly six digits with no leading zero, so '100080' passes and
            // '012345' fails.
            if (!IsPattern(validatorRegexs[12]))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// 身份证验证
        /// </summary>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> IdCard(string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ Msg:'xxxx'};
            tempJsonString = new StringBuilder();
            tempJsonString.Append("IdCard:{");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this;

            // This rule does not go through IsPattern, so a blank optional value reaches
            // CheckIDCard, has length 0, and is rejected.
            if (!CheckIDCard(validateObj.ToString()))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// Only lengths 18 and 15 are accepted; any other length returns false before any other
        /// check runs.
        /// </summary>
        private bool CheckIDCard(string Id)
        {
            int IdLength = Id.Length;
            long n = 0;
            if (IdLength == 18)
            {
                // The first 17 characters must parse as a long of at least 10^16, which rules out
                // a leading zero or a sign. The whole id, with x or X replaced by 0, must also
                // parse, which allows the last character to be a digit or x.
                if (!long.TryParse(Id.Remove(17), out n) || n < Math.Pow(10, 16) || !long.TryParse(Id.Replace('x', '0').Replace('X', '0'), out n))
                {
                    return false;	//数字验证
                }

                // The first two characters must equal one of the two-digit codes in this
                // x-separated list.
                string address = "11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
                
                if (address.IndexOf(Id.Remove(2)) == -1)
                {
                    return false;	//省份验证
                }
                // Characters 6 to 13 are read as yyyyMMdd. Inserting at index 6 first keeps index
                // 4 unchanged for the second Insert: '19900101' becomes '199001-01' and then
                // '1990-01-01'.
                string birth = Id.Substring(6, 8).Insert(6, "-").Insert(4, "-");
                DateTime time = new DateTime();
                // TryParse uses the current culture; an impossible date such as 1990-02-30 fails.
                if (!DateTime.TryParse(birth, out time))
                {
                    return false;	//生日验证
                }

                // The first table holds the expected last characters, indexed by the remainder;
                // the second holds one weight per position of the first 17 digits.
                string[] arrVarifyCode = ("1,0,x,9,8,7,6,5,4,3,2").Split(',');
                string[] Wi = ("7,9,10,5,8,4,2,1,6,3,7,9,10,5,8,4,2").Split(',');
                char[] Ai = Id.Remove(17).ToCharArray();
                int sum = 0;
                // Each of the first 17 digits is multiplied by the weight at the same position and
                // the products are added into sum.
                for (int i = 0; i < 17; i++)
                {
                    sum += int.Parse(Wi[i]) * int.Parse(Ai[i].ToString());
                }
                int y = -1;
                // The remainder of sum divided by 11 lies between 0 and 10 and indexes
                // arrVarifyCode. A remainder of 2, for example, expects 'x', and since the last
                // character is lowercased first, 'X' also passes.
                Math.DivRem(sum, 11, out y);
                if (arrVarifyCode[y] != Id.Substring(17, 1).ToLower())
                {
                    return false;	//校验码验证
                }//END 校验

                return true;//符合GB11643-1999标准
            }
            else if (IdLength == 15)
            {
                // The 15-character form must be all digits with no leading zero, since the value
                // must be at least 10^14; it has no check character.
                if (!long.TryParse(Id, out n) || n < Math.Pow(10, 14))
                {
                    return false; //数字验证
                }
                string address = "11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
                if (address.IndexOf(Id.Remove(2)) == -1)
                {
                    return false;	//省份验证
                }
                // Characters 6 to 11 are read as yyMMdd: '900101' becomes '9001-01' and then
                // '90-01-01', and DateTime.TryParse decides the century.
                string birth = Id.Substring(6, 6).Insert(4, "-").Insert(2, "-");
                DateTime time = new DateTime();
                if (!DateTime.TryParse(birth, out time))
                {
                    return false;	//生日验证
                }
                return true;//符合15位身份证标准
            }
            else
                return false;//不符合15或者18位身份证规则
        }

        /// <summary>
        /// 自定义验证
        /// </summary>
        /// <param name="regexString">正则表达式</param>
        /// <param name="errorMessage">错误提示</param>
        /// <returns></returns>
        public Validator<T> Custom(string regexString, string errorMessage)
        {
            //加入Js验证器数组[用于客户端验证]
            //Json:{ RegexStr:'正则表达式',Msg:'xxxx'}
            tempJsonString = new StringBuilder();
            tempJsonString.Append("Custom:{");
            // The pattern text reaches the client only with the backslash and quote escaping done
            // by ConvertToJsonElement.
            tempJsonString.Append(ConvertToJsonElement("RegexStr", regexString));
            tempJsonString.Append(",");
            tempJsonString.Append(ConvertToJsonElement("Msg", errorMessage));
            tempJsonString.Append("}");
            jsonList.Add(tempJsonString.ToString());

            if (ignore) return this;

            // The server test ignores case, and an invalid pattern makes Regex.IsMatch throw
            // ArgumentException.
            if (!IsPattern(regexString))
            {
                Reject(errorMessage);
            }

            return this;
        }

        /// <summary>
        /// All the pattern rules go through this check, including MobileOrPhone and Custom.
        /// </summary>
        private bool IsPattern(string regexString)
        {
            //如果为空且非必须字段则不验证
            if (validateObj.ToString().Trim() == "" && !required)
            {
                // Setting ignore makes every later rule in the chain skip its server test as well,
                // so a blank optional value passes the rest of the chain untested, including
                // Length, Range and Date.
                this.ignore = true;
                return true;
            }

            //验证
            return Regex.IsMatch(validateObj.ToString(), regexString, RegexOptions.IgnoreCase);
        }

        #endregion validator function

        #region public function

        /// <summary>
        /// 设置验证组的组名称
        /// </summary>
        /// <param name="_groupName">组名称</param>
        /// <returns>返回自身</returns>
        public Validator<T> SetGroupName(string _groupName)
        {
            // Changing the group after ValidatorContainer.Add does not undo or redo the Ignore
            // decision that Add already made.
            groupName = _groupName;

            return this;
        }

        /// <summary>
        /// 设置是否为必须验证
        /// </summary>
        /// <param name="isRequired">是否必须</param>
        /// <returns></returns>
        public Validator<T> IsRequired(bool isRequired)
        {
            // Call this before the rules and before RegClientValidator: IsPattern reads the flag
            // when each rule runs, and RegClientValidator emits Required:'false' only if the flag
            // is already cleared.
            required = isRequired;
            return this;
        }

        /// <summary>
        /// 注册客户端验证
        /// </summary>
        /// <param name="_clientID">客户端连接ClientID</param>
        /// <returns></returns>
        public Validator<T> RegClientValidator(string _clientID)
        {
            // Registers with no tip and no error container, so only the rule fragments and an
            // optional Required entry are joined.
            return this.RegClientValidator(_clientID, null);
        }

        /// <summary>
        /// 注册客户端验证
        /// </summary>
        /// <param name="_clientID">客户端连接ClientID</param>
        /// <param name="_tipHTML">客户端错误提示信息的HTML元素</param>
        /// <returns></returns>
        public Validator<T> RegClientValidator(string _clientID, string _tipHTML)
        {
            return this.RegClientValidator(_clientID, _tipHTML, null);
        }

        /// <summary>
        /// 注册客户端验证
        /// </summary>
        /// <param name="_clientID">客户端连接ClientID</param>
        /// <param name="_tipHTML">客户端错误提示指定的ID</param>
        /// <param name="_errorContainerID">客户端显示信息的容器ID</param>
        /// <returns></returns>
        public Validator<T> RegClientValidator(string _clientID, string _tipHTML, string _errorContainerID)
        {
            //第二个元素开始为提示HTML元素设定对象
            clientID = _clientID;

            // Null or empty values are stored but add no ErrorID entry.
            customErrorID = _errorContainerID;

            //设置自定义错误显示HTML元素的ID
            if (!string.IsNullOrEmpty(customErrorID))
            {
                // Element-level entries are plain key:'value' pairs placed after the rule
                // fragments, for example ErrorID:'errBox'.
                jsonList.Add(ConvertToJsonElement("ErrorID", _errorContainerID));
            }

            // The tip is emitted only when it is not empty, for example Tip:'tipName'.
            if(!string.IsNullOrEmpty(_tipHTML)) jsonList.Add(ConvertToJsonElement("Tip", _tipHTML));

            //加入非必须验证
            if (!@required)
            {
                //加入Js验证器数组[用于客户端验证]
                //Json:{ Required:'false' };
                jsonList.Add(ConvertToJsonElement("Required", "false"));
            }

            //拼接Json字符串
            jsonString = ConnectJson(clientID);

            // JsonString holds only the fragments present at this call; rules chained afterwards
            // are left out, and a second call appends the element entries again before rebuilding.
            return this;
        }

        /// <summary>
        /// 直接返回值
        /// </summary>
        public T Retrun()
        {
            // Returns default(T), which is null for string and 0 for int, once the validator has
            // failed.
            return Retrun(default(T));
        }

        /// <summary>
        /// 条件返回值
        /// </summary>
        /// <param name="defaultValue">条件为false返回值</param>
        /// <returns></returns>
        public T Retrun(T defaultValue)
        {
            // Only isPass is consulted, so a validator skipped through Ignore returns its value
            // unless it was rejected earlier.
            return isPass ? validateObj : defaultValue;
        }

        #region static operater

        /// <summary>
        /// Uses the same defaults as the one-argument constructor: group "Default" and an empty
        /// name.
        /// </summary>
        public static Validator<T> Init(T _validateObj)
        {
            return Init(_validateObj, "Default");
        }

        /// <summary>
        /// Same as the two-argument constructor: the name is empty.
        /// </summary>
        public static Validator<T> Init(T _validateObj, string _groupName)
        {
            return new Validator<T>(_validateObj, _groupName);
        }

        /// <summary>
        /// Same as the three-argument constructor, so a call can be written as
        /// Validator&lt;string&gt;.Init(x, "g", "n").Length(...).
        /// </summary>
        public static Validator<T> Init(T _validateObj, string _groupName, string _name)
        {
            return new Validator<T>(_validateObj, _groupName, _name);
        }
        #endregion static operater

        #region private funtion

        /// <summary>
        /// 转化为Json元素
        /// </summary>
        private string ConvertToJsonElement(string key, string value)
        {
            // Backslash and single quote are escaped so the value stays one script string.
            return key + ":'" + value.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
        }

        /// <summary>
        /// 拼接Json字符串
        /// </summary>
        /// <param name="clientID">元素ID</param>
        /// <returns></returns>
        private string ConnectJson(string clientID)
        {
            // The shared scratch builder is replaced here, as every rule method does, so it
            // carries nothing between calls.
            tempJsonString = new StringBuilder();
            // clientID is written unquoted as the key. For example, txtName with fragments
            // [Length:{...}, Tip:'t'] gives txtName:{Length:{...},Tip:'t'}.
            tempJsonString.Append(clientID + ":{");
            int tempIndex = 0;
            foreach (var item in jsonList)
            {
                tempIndex++;
                tempJsonString.Append(item);
                // A comma goes between items but not after the last one; an empty list gives
                // txtName:{}.
                if (tempIndex != jsonList.Count)
                    tempJsonString.Append(",");
            }
            tempJsonString.Append("}");

            return tempJsonString.ToString();
        }
        #endregion private funtion

        #endregion public function

        /// <summary>
        /// 拒绝通过
        /// </summary>
        public void Reject(string errorMessage)
        {
            // This method is public, so callers can fail a validator with their own message.
            // Setting ignore stops the later rules in the chain from testing, so the list and
            // CurrentError keep this message as the only failure.
            isPass = false;

            errorMessageList.Add(errorMessage);

            ignore = true;

            CurrentError = errorMessage;
        }
    }
}
