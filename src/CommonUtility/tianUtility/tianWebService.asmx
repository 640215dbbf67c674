<%@ WebService Language="c#" Codebehind="tianWebService.asmx.cs" Class="brametra.CommonUtility.tianUtility.tianWebService" %>
