<%@ Page Language="C#" %>
<%@ Assembly Name="Mirarex.Validator" %>
<%@ Import Namespace="Validator" %>
<script runat="server">
    // One ValidatorContainer for the page: a postback checks the group of the button that sent it.
    protected void Page_Load(object sender, EventArgs e)
    {
        ValidatorContainer container = new ValidatorContainer(true);
        if (IsPostBack) container.GroupName = Request.Form[btnContact.UniqueID] != null ? "Contact" : "Account";

        container.Add(Validator<string>.Init(txtName.Text, "Account")).Length(1, 20, "Name: 1 to 20 letters").English("Name: letters only").RegClientValidator(txtName.ClientID, null, "nameError");
        container.Add(Validator<string>.Init(txtEmail.Text, "Account")).Email("Email: not an address").RegClientValidator(txtEmail.ClientID, "emailTip");
        container.Add(Validator<string>.Init(txtAge.Text, "Account")).IsRequired(false).Integer("Age: a whole number").Range(1, 120, "Age: 1 to 120").RegClientValidator(txtAge.ClientID, "ageTip");
        container.Add(Validator<string>.Init(txtZip.Text, "Contact")).Zip("Zip: six digits").RegClientValidator(txtZip.ClientID, "zipTip");
        container.Add(Validator<string>.Init(txtPhone.Text, "Contact")).IsRequired(false).MobileOrPhone("Phone: not a number").RegClientValidator(txtPhone.ClientID, "phoneTip");

        container.RenderClinetValidator();
        btnAccount.OnClientClick = "return " + container.Checked("Account");
        btnContact.OnClientClick = "return " + container.Checked("Contact");

        if (IsPostBack) lblResult.Text = "IsAllPass: " + container.IsAllPass + ", errors: " + container.GetErrorCount();
    }
</script>
<html>
<head runat="server">
    <title>Validator example</title>
</head>
<body>
    <form id="form1" runat="server">
        <fieldset>
            <legend>Account</legend>
            Name <asp:TextBox ID="txtName" runat="server" /> <span id="nameError"></span><br />
            Email <asp:TextBox ID="txtEmail" runat="server" /> <span id="emailTip">name@example.com</span><br />
            Age <asp:TextBox ID="txtAge" runat="server" /> <span id="ageTip">optional</span><br />
            <asp:Button ID="btnAccount" runat="server" Text="Save account" />
        </fieldset>
        <fieldset>
            <legend>Contact</legend>
            Zip <asp:TextBox ID="txtZip" runat="server" /> <span id="zipTip">six digits</span><br />
            Phone <asp:TextBox ID="txtPhone" runat="server" /> <span id="phoneTip">optional</span><br />
            <asp:Button ID="btnContact" runat="server" Text="Save contact" />
        </fieldset>
        <asp:Label ID="lblResult" runat="server" />
    </form>
</body>
</html>
