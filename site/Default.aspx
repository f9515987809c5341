<%@ Page Language="C#" Inherits="ASP._Default" %>
