<%@ WebHandler Language="C#" Class="WebSample.AnswerHandler" %>
