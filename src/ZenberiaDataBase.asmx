<%@ WebService Language="c#" Codebehind="ZenberiaDataBase.asmx.cs" Class="brametra.ZenberiaDataBase" %>
