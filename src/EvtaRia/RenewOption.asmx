<%@ WebService Language="c#" Codebehind="RenewOption.asmx.cs" Class="EvtaRia.RenewOption" %>
