// Stands in for the game's server: its clock and the coupon steps, on loopback.
// Usage: GameServer URL COUPON... (the coupons are the codes it accepts; what was used is kept while it runs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;

HttpListener listener = new HttpListener();
listener.Prefixes.Add(args[0]);
listener.Start();
HashSet<string> coupons = new HashSet<string>(args.Skip(1));
HashSet<string> used = new HashSet<string>();
int lastUserNo = 100000;
Console.WriteLine("Game server stand-in on " + args[0]);
while (true)
{
    HttpListenerContext context = listener.GetContext();
    string coupon = context.Request.QueryString["coupon"];
    string key = context.Request.QueryString["userno"] + "/" + coupon;
    string code = !coupons.Contains(coupon ?? string.Empty) ? "NC" : used.Contains(key) ? "UC" : "NUC";
    object answer;
    switch (context.Request.Url.AbsolutePath)
    {
        case "/servertime":
            answer = new { msgcode = "10000", msg = "OK", Item = new[] { new { servertime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") } } };
            break;
        case "/coupon/user":
            answer = new { code = "Y", desc = (++lastUserNo).ToString() };
            break;
        case "/coupon/check":
            answer = new { code = code };
            break;
        case "/coupon/use":
            if (code == "NUC")
            {
                used.Add(key);
                code = "Y";
            }
            answer = new { code = code };
            break;
        case "/coupon/conf":
            answer = new { code = used.Contains(key) ? "Y" : "N" };
            break;
        default:
            context.Response.StatusCode = 404;
            answer = new { code = "N" };
            break;
    }
    byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
    context.Response.ContentType = "application/json";
    context.Response.OutputStream.Write(body, 0, body.Length);
    context.Response.Close();
}
