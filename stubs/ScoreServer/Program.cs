// Stand-in for the game's high-score server (hiscores.php), which can't be had: it listens on
// 127.0.0.1 only, on the port its argument gives, keeps the scores in memory and answers whatever
// host a request names, so the game reaches it with http_proxy=http://127.0.0.1:PORT.
//   myState=write     stores sendName and sendScores for sendGame
//   myState=read      that game's scores, best first, one "NAME ... SCORE" a line
//   myState=readHtml  the same list as a page
using System.Net;

var scores = new List<(string Game, string Name, int Score)>();
var app = WebApplication.CreateSlimBuilder().Build();

app.Map("/hiscores.php", async (HttpRequest request) =>
{
    var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
    string Field(string key) => form?[key].FirstOrDefault() ?? request.Query[key].FirstOrDefault() ?? "";
    string game = Field("sendGame");
    string[] Best()
    {
        lock (scores)
            return scores.Where(s => s.Game == game).OrderByDescending(s => s.Score).Select(s => s.Name + " ... " + s.Score).ToArray();
    }
    switch (Field("myState"))
    {
        case "write":
            if (!int.TryParse(Field("sendScores"), out int score))
                return Results.BadRequest("sendScores is not a number");
            lock (scores)
                scores.Add((game, Field("sendName"), score));
            return Results.Text("OK");
        case "read":
            return Results.Text(string.Join("\n", Best()));
        case "readHtml":
            string items = string.Concat(Best().Select(line => "<li>" + WebUtility.HtmlEncode(line) + "</li>"));
            return Results.Content("<html><body><h1>" + WebUtility.HtmlEncode(game) + "</h1><ol>" + items + "</ol></body></html>", "text/html");
        default:
            return Results.BadRequest("myState must be write, read or readHtml");
    }
});

app.Run("http://127.0.0.1:" + args[0]);
