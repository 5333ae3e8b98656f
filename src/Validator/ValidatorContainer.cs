/*
 * Collects validators for one ASP.NET page, reports whether they all passed, and writes the
 * client-side validation script into the page. Add marks a validator as ignored when its group
 * differs from the container's, unless the container's group is "_All", so the container's group
 * must be set before adding. RenderClinetValidator sorts the list by group, joins each validator's
 * JsonString into an object literal keyed by group, and adds the icon, stylesheet, main script and
 * that literal to the page header, or to the page controls when there is no header. Checked
 * returns the script call that runs the client check for one group or for all.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web;
using System.Security.Permissions;

namespace Validator
{
    /// <summary>
    /// 验证容器，用户添加修改验证器
    /// </summary>
    [AspNetHostingPermission(SecurityAction.Demand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class ValidatorContainer:IObserver
    {
        //验证容器状态
        private bool isStartCheck = false;

        //当前页面对象
        private Page cPage = null;

        //本地脚本对象名称
        private string clientValidatorName = "Validator";

        //验证组的名称
        private string groupName;

        //输出字符串
        private StringBuilder renderString = null;

        //验证容器中的验证项条目
        private List<ISubject> validatorList;

        #region attributes
        /// <summary>
        /// 验证容器状态
        /// </summary>
        public bool IsStartCheck
        {
            get { return isStartCheck; }
            set { isStartCheck = value; }
        }

        /// <summary>
        /// 本地脚本对象名称
        /// </summary>
        public string ClientValidatorName
        {
            // Becomes the name of the global script variable and of its <name>Container literal,
            // and Checked calls methods on it.
            get { return clientValidatorName; }
            set { clientValidatorName = value; }
        }

        /// <summary>
        /// 验证组的名称
        /// </summary>
        public string GroupName
        {
            // Add compares this value with each validator's group. "_All" keeps every validator
            // active, while the initial null value ignores any validator whose group is not null.
            get { return groupName; }
            set { groupName = value; }
        } 

        /// <summary>
        /// 所有验证项是否都已验证通过
        /// </summary>
        public bool IsAllPass
        {
            // An empty list counts as all passed.
            get { return GetPassStat(); }
        }

        /// <summary>
        /// 检查通过状态
        /// </summary>
        private bool GetPassStat()
        {
            foreach (ISubject item in this.validatorList)
            {
                // A validator that was ignored before any failure still has IsPass true, so it
                // never blocks this result.
                if (!item.IsPass) return false ;
            }
            return true;
        }
        #endregion attributes

        #region construct function

        public ValidatorContainer(bool _isStartCheck)
        {
            // The list starts empty and the container's group starts as null.
            validatorList = new List<ISubject>();

            //启动验证器容器开关
            isStartCheck = _isStartCheck;
        }

        #endregion construct function

        /// <summary>
        /// 验证容器中的验证项条目
        /// </summary>
        public List<ISubject> ValidatorList
        {
            // Replacing the list keeps each item's Ignore flag as Add set it.
            get { return validatorList; }
            set { validatorList = value; }
        }

        /// <summary>
        /// 增加验证器
        /// </summary>
        /// <param name="_validator">验证器对象</param>
        public Validator<string> Add(Validator<string> _validator)
        {
            //指定组名称[当组名称不为"_All"并且组名称和验证器不同时忽略]
            if( this.groupName != "_All" )
                if (this.groupName != _validator.GroupName) 
                    _validator.Ignore = true;

            // Add returns the same validator, so rules chained after Add see the Ignore flag;
            // rules run before Add have already tested the value.
            validatorList.Add(_validator);
            return _validator;
        }

        /// <summary>
        /// 增加验证器
        /// </summary>
        /// <param name="_validator">验证器对象</param>
        public Validator<int> Add(Validator<int> _validator)
        {
            //指定组名称[当组名称不为"_All"并且组名称和验证器不同时忽略]
            if (this.groupName != "_All")
                if (this.groupName != _validator.GroupName) 
                    _validator.Ignore = true;

            // Works like the string overload; only Validator<string> and Validator<int> can be
            // added this way.
            validatorList.Add(_validator);
            return _validator;
        }

        /// <summary>
        /// 获取验证错误数
        /// </summary>
        /// <returns></returns>
        public int GetErrorCount()
        {
            return GetErrorCount("_All");
        }

        /// <summary>
        /// 获取验证错误数
        /// </summary>
        /// <returns></returns>
        public int GetErrorCount(string _groupName)
        {
            int count = 0;
            foreach (ISubject item in this.validatorList)
            {
                // For example, with one failure in group A and one in group B, GetErrorCount("A")
                // returns 1 and GetErrorCount() returns 2.
                if (!item.IsPass && (_groupName == "_All" || item.GroupName == _groupName)) count++;
            }
            return count;
        }

        /// <summary>
        /// 观察者GetValidatorStat接口实现
        /// </summary>
        /// <param name="subject"></param>
        public void GetValidatorStat(ISubject subject)
        {

        }

        /// <summary>
        /// 渲染脚本
        /// </summary>
        public void RenderClinetValidator()
        {
            // Passing null keeps the current ClientValidatorName.
            this.RenderClinetValidator(null);
        }

        /// <summary>
        /// 获取一个用于写入脚本和样式的容器
        /// </summary>
        /// <returns></returns>
        private FormOrHeader GetRegisterRegion()
        {
            // The current handler must be a Page or the cast throws InvalidCastException. cPage is
            // stored here and read later by RenderClinetValidator, which relies on this call
            // running first.
            cPage = (Page)HttpContext.Current.Handler;
            //如果存在Header标签则写入到Header
            if (cPage.Header != null)
            {
                // The header is preferred whenever both a header and a form are present.
                return FormOrHeader.Header;
            }
            else if (cPage.Form != null)
            {//如果存在From标签则写入到From
                return FormOrHeader.Form;
            }
            //无法写入则返回Null
            return FormOrHeader.Null;
        }

        /// <summary>
        /// 渲染脚本
        /// </summary>
        /// <param name="_clientValidatorName">本地脚本对象名称</param>
        public void RenderClinetValidator(string _clientValidatorName)
        {
            //获取容器
            FormOrHeader region = GetRegisterRegion();

            //如果不存在容器，则抛出异常
            if (region == FormOrHeader.Null) 
                throw new Exception("对不起，页面不存在必须存在标记为\"runat=server\"的Form或是Header标记！请确认！");

            //设置本地脚本对象名称
            if (!string.IsNullOrEmpty(_clientValidatorName)) 
                clientValidatorName = _clientValidatorName;

            //根据组名排序
            this.validatorList.Sort(new GroupComparer());

            //实例化输出字符串
            renderString = new StringBuilder();

            // The block declares the global variable, builds it from <name>Container on window
            // load, and defines <name>Container as the grouped literal. The block calls
            // MyValidator and BindEvent but defines neither. Before this point the list was sorted
            // by group, and a validator with a null group makes that sort throw.
            renderString.AppendLine("<script type='text/javascript'>");
            renderString.AppendLine("var " + clientValidatorName + ";");
            renderString.AppendLine("function InitValidator(){");
            renderString.AppendLine(clientValidatorName + "=new MyValidator(" + clientValidatorName + "Container);");
            renderString.AppendLine("}");
            renderString.AppendLine("BindEvent(window,'onload',InitValidator);");
            renderString.AppendLine("var " + clientValidatorName + "Container={");

            // For example, groups [A, A, B] produce A:{j0,j1},B:{j2}. The first item opens A, the
            // same-group neighbour adds a comma, and the switch to B closes A and opens B.
            int index = 0;
            int count = validatorList.Count;
            foreach (var item in this.validatorList)
            {
                string groupName = this.validatorList[index].GroupName;
                // The neighbour indexes are clamped to the list bounds, so the first item compares
                // with itself and only the index == 0 branch opens its group.
                string preGroupName = this.validatorList[index - 1 < 0 ? 0 : index - 1].GroupName;
                string nextGroupName = this.validatorList[index + 1 > count - 1 ? count - 1 : index + 1].GroupName;

                if (index == 0) renderString.Append(groupName + ":{");
                if (groupName != preGroupName)
                {
                    renderString.Append("}");
                    renderString.Append("," + groupName + ":{");
                }
                index++;
                renderString.Append(item.JsonString);
                // A comma is written only between neighbours in the same group, and only when the
                // entry's JsonString is not the empty string.
                if (index != this.validatorList.Count)
                    if (groupName == nextGroupName)
                        renderString.Append(item.JsonString == string.Empty ? "" : ",");
            }

            // This closes the last open group; with an empty list the output is just
            // <name>Container={};.
            if (count > 0) renderString.Append("}");

            renderString.AppendLine("};");

            renderString.AppendLine("</script>");

            //验证错误图标
            string tempHtml = "<img id='falseIcon' src='{0}' style='display:none'>";
            LiteralControl iconControl = new LiteralControl(
                string.Format(tempHtml, cPage.ClientScript.GetWebResourceUrl(this.GetType(), "Validator.Resources.icons.gif")));
            // ControlCollection.AddAt throws ArgumentOutOfRangeException unless the page already
            // holds at least two controls. The icon always goes into the page's controls, not the
            // header.
            cPage.Controls.AddAt(2, iconControl);

            //css
            string cssTempHtml = "<link rel='stylesheet' text='text/css' href='{0}' />";
            string cssUrl = cPage.ClientScript.GetWebResourceUrl(this.GetType(), "Validator.Resources.validator.css");
            LiteralControl cssControl = new LiteralControl(
                string.Format(cssTempHtml, cssUrl));

            //mainscript
            string scriptTempHtml = "<script src='{0}' type='text/javascript'></script>";
            string scriptUrl = cPage.ClientScript.GetWebResourceUrl(this.GetType(), "Validator.Resources.MyValidator.js");
            LiteralControl scriptControl = new LiteralControl(
                string.Format(scriptTempHtml, scriptUrl));

            if (region == FormOrHeader.Header)
            {
                // Added in order: the stylesheet, then the main script, then the inline block that
                // uses it.
                cPage.Header.Controls.Add(cssControl);
                cPage.Header.Controls.Add(scriptControl);
                cPage.Header.Controls.Add(new LiteralControl(renderString.ToString()));
            }
            else
            {
                cPage.Controls.AddAt(1, cssControl);
                // Both links are inserted at index 1, so the main script ends up before the
                // stylesheet.
                cPage.Controls.AddAt(1, scriptControl);
                // The block is keyed by the page type and clientValidatorName, so a second
                // registration with the same key in one request is ignored.
                cPage.ClientScript.RegisterClientScriptBlock(cPage.GetType(), clientValidatorName, renderString.ToString());
            }
        }

        /// <summary>
        /// 验证表单
        /// </summary>
        /// <returns></returns>
        public string Checked()
        {
            // Checks every group on the client.
            return Checked("_All");
        }

        /// <summary>
        /// 验证组表单
        /// </summary>
        /// <returns></returns>
        public string Checked(string _groupName)
        {
            string targetGroup = "_All";
            if(!string.IsNullOrEmpty(_groupName)) targetGroup = _groupName;
            // For example, Checked("g1") returns Validator.ValidateByGroup('g1'); and null or
            // empty becomes '_All'. The group name is inserted without escaping.
            return clientValidatorName + ".ValidateByGroup('" + targetGroup + "');";
        }
    }
}
