<%@ Page language="c#" Codebehind="DayPlan_New_main.aspx.cs" AutoEventWireup="false" Inherits="brametra.Office.ComManage.DayPlan_New_main" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN" >
<HTML>
	<HEAD>
		<title>新建日程</title>
		<meta name="GENERATOR" content="Microsoft Visual Studio .NET 7.1">
		<meta name="CODE_LANGUAGE" content="C#">
		<meta name="vs_defaultClientScript" content="JavaScript">
		<meta name="vs_targetSchema" content="http://schemas.microsoft.com/intellisense/ie5">
	</HEAD>
	<body leftMargin="0" topMargin="0" MS_POSITIONING="FlowLayout">
		<form id="DayPlan_New_main" method="post" runat="server">
			<table cellSpacing="0" cellPadding="4" border="0" style="FONT-SIZE: 9pt">
				<tr>
					<td><asp:Label id="Label1" runat="server">开始时间</asp:Label></td>
					<td><asp:DropDownList id="DropDownList1" runat="server">
						<asp:ListItem>00</asp:ListItem>
						<asp:ListItem>01</asp:ListItem>
						<asp:ListItem>02</asp:ListItem>
						<asp:ListItem>03</asp:ListItem>
						<asp:ListItem>04</asp:ListItem>
						<asp:ListItem>05</asp:ListItem>
						<asp:ListItem>06</asp:ListItem>
						<asp:ListItem>07</asp:ListItem>
						<asp:ListItem>08</asp:ListItem>
						<asp:ListItem>09</asp:ListItem>
						<asp:ListItem>10</asp:ListItem>
						<asp:ListItem>11</asp:ListItem>
						<asp:ListItem>12</asp:ListItem>
						<asp:ListItem>13</asp:ListItem>
						<asp:ListItem>14</asp:ListItem>
						<asp:ListItem>15</asp:ListItem>
						<asp:ListItem>16</asp:ListItem>
						<asp:ListItem>17</asp:ListItem>
						<asp:ListItem>18</asp:ListItem>
						<asp:ListItem>19</asp:ListItem>
						<asp:ListItem>20</asp:ListItem>
						<asp:ListItem>21</asp:ListItem>
						<asp:ListItem>22</asp:ListItem>
						<asp:ListItem>23</asp:ListItem>
						</asp:DropDownList><asp:Label id="Label2" runat="server">时</asp:Label>
						<asp:DropDownList id="DropDownList2" runat="server">
						<asp:ListItem>00</asp:ListItem>
						<asp:ListItem>01</asp:ListItem>
						<asp:ListItem>02</asp:ListItem>
						<asp:ListItem>03</asp:ListItem>
						<asp:ListItem>04</asp:ListItem>
						<asp:ListItem>05</asp:ListItem>
						<asp:ListItem>06</asp:ListItem>
						<asp:ListItem>07</asp:ListItem>
						<asp:ListItem>08</asp:ListItem>
						<asp:ListItem>09</asp:ListItem>
						<asp:ListItem>10</asp:ListItem>
						<asp:ListItem>11</asp:ListItem>
						<asp:ListItem>12</asp:ListItem>
						<asp:ListItem>13</asp:ListItem>
						<asp:ListItem>14</asp:ListItem>
						<asp:ListItem>15</asp:ListItem>
						<asp:ListItem>16</asp:ListItem>
						<asp:ListItem>17</asp:ListItem>
						<asp:ListItem>18</asp:ListItem>
						<asp:ListItem>19</asp:ListItem>
						<asp:ListItem>20</asp:ListItem>
						<asp:ListItem>21</asp:ListItem>
						<asp:ListItem>22</asp:ListItem>
						<asp:ListItem>23</asp:ListItem>
						<asp:ListItem>24</asp:ListItem>
						<asp:ListItem>25</asp:ListItem>
						<asp:ListItem>26</asp:ListItem>
						<asp:ListItem>27</asp:ListItem>
						<asp:ListItem>28</asp:ListItem>
						<asp:ListItem>29</asp:ListItem>
						<asp:ListItem>30</asp:ListItem>
						<asp:ListItem>31</asp:ListItem>
						<asp:ListItem>32</asp:ListItem>
						<asp:ListItem>33</asp:ListItem>
						<asp:ListItem>34</asp:ListItem>
						<asp:ListItem>35</asp:ListItem>
						<asp:ListItem>36</asp:ListItem>
						<asp:ListItem>37</asp:ListItem>
						<asp:ListItem>38</asp:ListItem>
						<asp:ListItem>39</asp:ListItem>
						<asp:ListItem>40</asp:ListItem>
						<asp:ListItem>41</asp:ListItem>
						<asp:ListItem>42</asp:ListItem>
						<asp:ListItem>43</asp:ListItem>
						<asp:ListItem>44</asp:ListItem>
						<asp:ListItem>45</asp:ListItem>
						<asp:ListItem>46</asp:ListItem>
						<asp:ListItem>47</asp:ListItem>
						<asp:ListItem>48</asp:ListItem>
						<asp:ListItem>49</asp:ListItem>
						<asp:ListItem>50</asp:ListItem>
						<asp:ListItem>51</asp:ListItem>
						<asp:ListItem>52</asp:ListItem>
						<asp:ListItem>53</asp:ListItem>
						<asp:ListItem>54</asp:ListItem>
						<asp:ListItem>55</asp:ListItem>
						<asp:ListItem>56</asp:ListItem>
						<asp:ListItem>57</asp:ListItem>
						<asp:ListItem>58</asp:ListItem>
						<asp:ListItem>59</asp:ListItem>
						</asp:DropDownList><asp:Label id="Label5" runat="server">分</asp:Label></td>
				</tr>
				<tr>
					<td><asp:Label id="Label3" runat="server">结束时间</asp:Label></td>
					<td><asp:DropDownList id="DropDownList3" runat="server">
						<asp:ListItem>00</asp:ListItem>
						<asp:ListItem>01</asp:ListItem>
						<asp:ListItem>02</asp:ListItem>
						<asp:ListItem>03</asp:ListItem>
						<asp:ListItem>04</asp:ListItem>
						<asp:ListItem>05</asp:ListItem>
						<asp:ListItem>06</asp:ListItem>
						<asp:ListItem>07</asp:ListItem>
						<asp:ListItem>08</asp:ListItem>
						<asp:ListItem>09</asp:ListItem>
						<asp:ListItem>10</asp:ListItem>
						<asp:ListItem>11</asp:ListItem>
						<asp:ListItem>12</asp:ListItem>
						<asp:ListItem>13</asp:ListItem>
						<asp:ListItem>14</asp:ListItem>
						<asp:ListItem>15</asp:ListItem>
						<asp:ListItem>16</asp:ListItem>
						<asp:ListItem>17</asp:ListItem>
						<asp:ListItem>18</asp:ListItem>
						<asp:ListItem>19</asp:ListItem>
						<asp:ListItem>20</asp:ListItem>
						<asp:ListItem>21</asp:ListItem>
						<asp:ListItem>22</asp:ListItem>
						<asp:ListItem>23</asp:ListItem>
						</asp:DropDownList><asp:Label id="Label4" runat="server">时</asp:Label>
						<asp:DropDownList id="DropDownList4" runat="server">
						<asp:ListItem>00</asp:ListItem>
						<asp:ListItem>01</asp:ListItem>
						<asp:ListItem>02</asp:ListItem>
						<asp:ListItem>03</asp:ListItem>
						<asp:ListItem>04</asp:ListItem>
						<asp:ListItem>05</asp:ListItem>
						<asp:ListItem>06</asp:ListItem>
						<asp:ListItem>07</asp:ListItem>
						<asp:ListItem>08</asp:ListItem>
						<asp:ListItem>09</asp:ListItem>
						<asp:ListItem>10</asp:ListItem>
						<asp:ListItem>11</asp:ListItem>
						<asp:ListItem>12</asp:ListItem>
						<asp:ListItem>13</asp:ListItem>
						<asp:ListItem>14</asp:ListItem>
						<asp:ListItem>15</asp:ListItem>
						<asp:ListItem>16</asp:ListItem>
						<asp:ListItem>17</asp:ListItem>
						<asp:ListItem>18</asp:ListItem>
						<asp:ListItem>19</asp:ListItem>
						<asp:ListItem>20</asp:ListItem>
						<asp:ListItem>21</asp:ListItem>
						<asp:ListItem>22</asp:ListItem>
						<asp:ListItem>23</asp:ListItem>
						<asp:ListItem>24</asp:ListItem>
						<asp:ListItem>25</asp:ListItem>
						<asp:ListItem>26</asp:ListItem>
						<asp:ListItem>27</asp:ListItem>
						<asp:ListItem>28</asp:ListItem>
						<asp:ListItem>29</asp:ListItem>
						<asp:ListItem>30</asp:ListItem>
						<asp:ListItem>31</asp:ListItem>
						<asp:ListItem>32</asp:ListItem>
						<asp:ListItem>33</asp:ListItem>
						<asp:ListItem>34</asp:ListItem>
						<asp:ListItem>35</asp:ListItem>
						<asp:ListItem>36</asp:ListItem>
						<asp:ListItem>37</asp:ListItem>
						<asp:ListItem>38</asp:ListItem>
						<asp:ListItem>39</asp:ListItem>
						<asp:ListItem>40</asp:ListItem>
						<asp:ListItem>41</asp:ListItem>
						<asp:ListItem>42</asp:ListItem>
						<asp:ListItem>43</asp:ListItem>
						<asp:ListItem>44</asp:ListItem>
						<asp:ListItem>45</asp:ListItem>
						<asp:ListItem>46</asp:ListItem>
						<asp:ListItem>47</asp:ListItem>
						<asp:ListItem>48</asp:ListItem>
						<asp:ListItem>49</asp:ListItem>
						<asp:ListItem>50</asp:ListItem>
						<asp:ListItem>51</asp:ListItem>
						<asp:ListItem>52</asp:ListItem>
						<asp:ListItem>53</asp:ListItem>
						<asp:ListItem>54</asp:ListItem>
						<asp:ListItem>55</asp:ListItem>
						<asp:ListItem>56</asp:ListItem>
						<asp:ListItem>57</asp:ListItem>
						<asp:ListItem>58</asp:ListItem>
						<asp:ListItem>59</asp:ListItem>
						</asp:DropDownList><asp:Label id="Label6" runat="server">分</asp:Label></td>
				</tr>
				<tr>
					<td><asp:Label id="Label7" runat="server">事务类型</asp:Label></td>
					<td><asp:DropDownList id="DropDownList5" runat="server">
							<asp:ListItem>工作事务</asp:ListItem>
							<asp:ListItem>个人事务</asp:ListItem>
						</asp:DropDownList>
						<asp:CheckBox id="CheckBox1" runat="server" Text="短信提醒"></asp:CheckBox></td>
				</tr>
				<tr>
					<td vAlign="top">事务内容</td>
					<td><asp:TextBox id="WorkSyntax" runat="server" TextMode="MultiLine" Width="380px" Height="120px"></asp:TextBox></td>
				</tr>
			</table>
			<asp:TextBox id="StartTime" runat="server" style="DISPLAY:none"></asp:TextBox>
			<asp:TextBox id="EndTime" runat="server" style="DISPLAY:none"></asp:TextBox>
		</form>
	</body>
</HTML>
