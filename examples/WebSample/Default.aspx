<%@ Page Language="C#" Inherits="WebSample.StartPage" %>
<html><body>Starting…</body></html>
