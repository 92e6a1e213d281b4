<%@ Page Language="C#" Inherits="WebSample.CompositePage" %>
<%@ Register TagPrefix="sample" Namespace="WebSample" Assembly="WebSample" %>
<html><body><form runat="server">
  <p>City: <sample:AnswerTextBox ID="CityBox" runat="server" /></p>
  <p>Color: <sample:AnswerTextBox ID="ColorBox" runat="server" /></p>
  <asp:Button ID="PreviousButton" Text="Previous" runat="server" />
  <asp:Button ID="NextButton" Text="Next" runat="server" />
  <asp:Button ID="EndButton" Text="End" runat="server" />
  <asp:Button ID="CancelButton" Text="Cancel" runat="server" />
</form></body></html>
