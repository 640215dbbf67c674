<%@ Application Codebehind="Global.asax.cs" Inherits="brametra.Global" %>
