// MyValidator.js: the client half of the Validator library. ValidatorContainer.RenderClinetValidator
// writes {group:{clientID:{Rule:{...}, ..., ErrorID:'id', Tip:'id', Required:'false'}}} and calls
// new MyValidator(container) on load; Checked() calls ValidateByGroup(group) on submit.

//绑定事件
function BindEvent(element, eventName, handler) {
    if (element.addEventListener) element.addEventListener(eventName.replace(/^on/, ''), handler, false);
    else element.attachEvent(eventName, handler);
}

//客户端验证器
function MyValidator(container) {
    this.Container = container;
}

//验证组，'_All'验证所有组
MyValidator.prototype.ValidateByGroup = function (groupName) {
    var pass = true;
    for (var group in this.Container) {
        if (groupName != '_All' && groupName != group) continue;
        for (var clientID in this.Container[group]) {
            if (!this.ValidateField(clientID, this.Container[group][clientID])) pass = false;
        }
    }
    return pass;
};

//验证一个字段，显示第一个未通过规则的提示
MyValidator.prototype.ValidateField = function (clientID, field) {
    var element = document.getElementById(clientID);
    var value = element.value;
    var message = null;
    //为空且非必须字段则不验证
    if (!(field.Required == 'false' && value.replace(/^\s+|\s+$/g, '') == '')) {
        for (var rule in field) {
            var check = MyValidator.Rules[rule];
            if (check && !check(value, field[rule])) {
                message = field[rule].Msg;
                break;
            }
        }
    }
    this.ShowResult(element, field, message);
    return message == null;
};

//显示或清除错误信息和图标
MyValidator.prototype.ShowResult = function (element, field, message) {
    var box = document.getElementById(field.ErrorID || field.Tip || '');
    if (box) {
        box.innerHTML = message == null ? '' : message;
        box.className = message == null ? '' : 'validatorMessage';
    }
    var icon = document.getElementById(element.id + '_falseIcon');
    if (!icon) {
        icon = document.getElementById('falseIcon').cloneNode(false);
        icon.id = element.id + '_falseIcon';
        icon.className = 'validatorIcon';
        element.parentNode.insertBefore(icon, element.nextSibling);
    }
    icon.style.display = message == null ? 'none' : '';
};

//与服务器端validatorRegexs相同的表达式
MyValidator.Regexs = {
    SQL: /[-|;|,|\/|\(|\)|\[|\]|\}|\{|%|@|\*|!|\']/i,
    IP: /^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$/i,
    Double: /^[-\+]?\d+(\.\d+)?$/i,
    Chinese: /^[\u0100-\uFFFF]+/i,
    English: /^[A-Za-z]+$/i,
    Integer: /^[-\+]?\d+$/i,
    Number: /^\d+$/i,
    Currency: /^\d+(\.\d+)?$/i,
    URL: /^https?:\/\/[A-Za-z0-9]+\.[A-Za-z0-9]+[\/=\?%\-&_~`@[\]\':+!]*([^<>\"\"])*$/i,
    Phone: /^((\(\d{2,3}\))|(\d{3}\-))?(\(0\d{2,3}\)|0\d{2,3}-)?[1-9]\d{6,7}(\-\d{1,4})?$/i,
    Mobile: /^((\(\d{2,3}\))|(\d{3}\-))?1[3|5|8]\d{9}$/i,
    QQ: /^[1-9]\d{4,10}$/i,
    Zip: /^[1-9]\d{5}$/i,
    Email: /^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$/i
};

//规则：返回true为通过；只测试表达式的规则在下面由MyValidator.Regexs生成
MyValidator.Rules = {
    SQL: function (value) { return !MyValidator.Regexs.SQL.test(value); },
    Length: function (value, rule) { return value.length >= Number(rule.Min) && value.length <= Number(rule.Max); },
    Range: function (value, rule) {
        var parse = rule.Type == 'Date' ? Date.parse : function (text) { return /\d/.test(text) ? Number(text) : NaN; };
        var current = parse(value);
        return !isNaN(current) && current >= parse(rule.Min) && current <= parse(rule.Max);
    },
    Repeat: function (value, rule) {
        var target = document.getElementById(rule.To);
        return value == (target ? target.value : rule.To);
    },
    Date: function (value) { return !isNaN(Date.parse(value)); },
    MobileOrPhone: function (value) { return MyValidator.Regexs.Mobile.test(value) || MyValidator.Regexs.Phone.test(value); },
    IdCard: function (value) { return CheckIDCard(value); },
    Custom: function (value, rule) { return new RegExp(rule.RegexStr, 'i').test(value); }
};
for (var ruleName in MyValidator.Regexs) {
    if (!MyValidator.Rules[ruleName]) MyValidator.Rules[ruleName] = (function (regex) { return function (value) { return regex.test(value); }; })(MyValidator.Regexs[ruleName]);
}

//身份证验证，与服务器端CheckIDCard相同
function CheckIDCard(id) {
    var address = '11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91';
    var birth;
    if (id.length == 18) {
        if (!/^[1-9]\d{16}[\dx]$/i.test(id)) return false;	//数字验证
        birth = [Number(id.substr(6, 4)), Number(id.substr(10, 2)), Number(id.substr(12, 2))];
    }
    else if (id.length == 15) {
        if (!/^[1-9]\d{14}$/.test(id)) return false;	//数字验证
        birth = [1900 + Number(id.substr(6, 2)), Number(id.substr(8, 2)), Number(id.substr(10, 2))];
    }
    else return false;	//不符合15或者18位身份证规则
    if (address.indexOf(id.substr(0, 2)) == -1) return false;	//省份验证
    var date = new Date(birth[0], birth[1] - 1, birth[2]);
    if (date.getFullYear() != birth[0] || date.getMonth() != birth[1] - 1 || date.getDate() != birth[2]) return false;	//生日验证
    if (id.length == 15) return true;
    var wi = [7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2];
    var sum = 0;
    for (var i = 0; i < 17; i++) sum += wi[i] * Number(id.charAt(i));
    return '10x98765432'.charAt(sum % 11) == id.charAt(17).toLowerCase();	//校验码验证
}
