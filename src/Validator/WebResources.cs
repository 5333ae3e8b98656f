using System.Web.UI;

// The client script, style and icon that ValidatorContainer.RenderClinetValidator links to.
[assembly: WebResource("Validator.Resources.MyValidator.js", "text/javascript")]
[assembly: WebResource("Validator.Resources.validator.css", "text/css")]
[assembly: WebResource("Validator.Resources.icons.gif", "image/gif")]
