<%@ Page Language="C#" Inherits="WebSample.DonePage" %>
<html><body><p>Done. <asp:Label ID="Result" runat="server" /></p><a href="Default.aspx">Again</a></body></html>
