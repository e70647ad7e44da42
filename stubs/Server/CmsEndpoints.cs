// Stand-in for the Zaldenia CMS: RSA sign-in per client and whole-table downloads.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Server
{
    public class AuthenticationIn
    {
        public string AppId { get; set; }
        public string AppVersion { get; set; }
        public string OsVersion { get; set; }
        public string Platform { get; set; }
    }

    public static class CmsEndpoints
    {
        public static void Map(WebApplication app, Db db)
        {
            // A known AppId keeps its client id and key pair; otherwise a client is made with a new RSA key.
            app.MapPost("cms/GetToken", (AuthenticationIn body) =>
            {
                if (!Guid.TryParse(body.AppId, out var clientId))
                    clientId = Guid.NewGuid();
                if (!db.CmsClients.TryGetValue(clientId, out var rsa))
                    db.CmsClients[clientId] = rsa = RSA.Create(2048);
                return Results.Ok(new { ClientId = clientId, PublicKey = Convert.ToBase64String(rsa.ExportSubjectPublicKeyInfo()) });
            });

            // The body is the table name as a JSON string: RSA-PKCS#1 encrypted and Base64 for a
            // client id, plain without one (authentication off).
            app.MapPost("cms/GetData/{clientId?}", (string clientId, JsonNode body) =>
            {
                var sent = body?.GetValueKind() == System.Text.Json.JsonValueKind.String ? body.GetValue<string>() : null;
                string table;
                if (string.IsNullOrEmpty(clientId))
                {
                    table = sent;
                }
                else
                {
                    if (!Guid.TryParse(clientId, out var id) || !db.CmsClients.TryGetValue(id, out var rsa))
                        return Results.Ok(Error("1001", "Unknown client"));
                    try
                    {
                        table = Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(sent), RSAEncryptionPadding.Pkcs1));
                    }
                    catch (Exception ex) when (ex is FormatException || ex is CryptographicException || ex is ArgumentNullException)
                    {
                        return Results.Ok(Error("1002", "Request could not be decrypted"));
                    }
                }

                if (string.Equals(table, db.Cms.UpdateTable, StringComparison.OrdinalIgnoreCase))
                    return Results.Ok(new { Errorcode = "1000", Message = "OK", List = db.Cms.Tables.Select(t => new { Table = t.Key, t.Value.EditDate }).ToList() });
                if (table == null || !db.Cms.Tables.TryGetValue(table, out var data))
                    return Results.Ok(Error("1003", "Unknown table"));
                return Results.Ok(new { Errorcode = "1000", Message = "OK", List = data.Rows });
            });

            // Editor's hook: adds the row, or replaces the one with the same Id, and marks the table changed.
            app.MapPost("cms/SetRow/{table}", (string table, JsonObject row) =>
            {
                if (!db.Cms.Tables.TryGetValue(table, out var data))
                    db.Cms.Tables[table] = data = new CmsTable();
                var id = row["Id"]?.ToJsonString();
                var index = data.Rows.FindIndex(r => id != null && r["Id"]?.ToJsonString() == id);
                if (index >= 0)
                    data.Rows[index] = row;
                else
                    data.Rows.Add(row);
                data.EditDate = DateTime.UtcNow;
                return Results.Ok(new { Table = table, data.EditDate });
            });
        }

        private static object Error(string code, string message) => new { Errorcode = code, Message = message, List = (object)null };
    }
}
