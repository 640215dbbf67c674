<%@ WebService Language="c#" Codebehind="sumcost.asmx.cs" Class="EvtaRia.SumCost" %>
