// Stands in for the back-end's document-workflow commands: task tree, document lists, documents,
// forms, blanks, routes, history, discussion, attachments and business-process stamps.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using static Server.Call;

namespace Server
{
    static class WorkflowApi
    {
        public static void Map(Dictionary<string, Func<Call, object>> r)
        {
            r["/api/documentflow/document/BuildTaskTree"] = c => c.Require(Level.Worker) ?? Ok(Tree(c));
            r["/api/core/xml/Query"] = Query;
            r["/api/documentflow/document/Get"] = c => DocReply(c, c.Long("Rcd"));
            r["/api/documentflow/document/getroutes"] = c => DocReply(c, c.Long("rcd"));
            r["/api/formgenerator/GetDocument"] = c => c.Require(Level.Worker) ?? Found(c.S.Find("forms", "ScreenForm", c.Long("templateKey")), "Форму не знайдено");
            r["/api/documentflow/document/prepare"] = Prepare;
            r["/api/core/documenttemplates/get"] = Blank;
            r["/api/documentflow/document/updateroutes"] = UpdateRoutes;
            r["/api/documentflow/routeuserstatus/filter"] = History;
            r["/api/core/discuss/get"] = Comments;
            r["/api/core/discuss/add"] = AddComment;
            r["/api/core/discuss/updateComment"] = UpdateComment;
            r["/api/core/discuss/deleteById"] = DeleteComment;
            r["/api/core/attachment/get"] = Attachment;
            r["/api/documentflow/businessprocessstamp/Gets"] = c => c.Require(Level.Worker) ??
                Ok(new JArray(c.S.Items("stamps").Where(s => (long)s["FirmCd"] == c.Station.FirmCd)));
        }

        static object Found(JObject o, string missing) => o == null ? Fail(404, missing) : Ok(o);
        static object NoDoc => Fail(404, "Документ не знайдено");

        static JArray Tree(Call c)
        {
            var docs = c.S.VisibleDocs(c).ToList();
            var tree = new JArray();
            foreach (var folder in c.S.Items("folders"))
            {
                int node = (int)folder["NodeType"];
                var inFolder = docs.Where(d => Store.InFolder(d, node, c)).ToList();
                var children = new JArray();
                foreach (var type in c.S.Items("documentTypes"))
                {
                    int n = inFolder.Count(d => (long)d["DocumentTypeDoc"] == (long)type["Id"]);
                    if (n > 0)
                        children.Add(new JObject { ["NodeName"] = type["Name"], ["NodeType"] = node, ["ElementType"] = type["Id"], ["ElementsCount"] = n, ["Children"] = null });
                }
                tree.Add(new JObject { ["NodeName"] = folder["NodeName"], ["NodeType"] = node, ["ElementType"] = -1, ["ElementsCount"] = inFolder.Count, ["Children"] = children });
            }
            return tree;
        }

        static readonly (string alias, string name, string type, bool visible)[] Columns =
        {
            ("DocFlw_Rcd", "Код", "int", false), ("DFLS_DAT", "Дата", "date", true), ("DFLS_NMR", "Номер", "string", true),
            ("DFLS_TYPE", "Тип", "string", true), ("DFLS_AUTHOR", "Автор", "string", true), ("DFLS_STATUS", "Стан", "string", true),
        };

        /// <summary>The registry query of document lists (module 836, registry 4, query 2).</summary>
        static object Query(Call c)
        {
            var fail = c.Require(Level.Worker);
            if (fail != null) return fail;
            var info = c.Get("xmlInfo");
            if (Get(info, "moduleId")?.Value<long>() != 836 || Get(info, "registryId")?.Value<long>() != 4 || Get(info, "queryId")?.Value<long>() != 2)
                return Fail(404, "Невідомий запит");
            var prm = c.Get("parameters");
            long P(string n) => Get(prm, n)?.Value<long>() ?? 0;
            if (P("prmDFLAlternFWorkerRcd") != c.Worker) return Fail(403, Errors.UnknownWorker, 0, "-1002");
            var docs = c.S.VisibleDocs(c);
            if (P("prmDFLSysOtlLevel") == 2)
                docs = docs.Where(d => Store.InFolder(d, (int)P("prmDFLSysOtlCodeN"), c) && (long)d["DocumentTypeDoc"] == P("prmDfTypeId"));
            var paging = c.Get("pagingOptions");
            int order = Get(Get(paging, "order"), "DFLS_DAT")?.Value<int>() ?? 1;
            var list = (order < 0 ? docs.OrderByDescending(d => (DateTime)d["DocumentDate"]) : docs.OrderBy(d => (DateTime)d["DocumentDate"])).ToList();
            int page = Math.Max(1, Get(paging, "page")?.Value<int>() ?? 1), size = Math.Max(1, Get(paging, "pageSize")?.Value<int>() ?? 100);

            var fields = new JArray(Columns.Select((col, i) => new JObject
            {
                ["Index"] = i, ["Name"] = col.name, ["AliasName"] = col.alias, ["Type"] = col.type, ["Scale"] = 0,
                ["ColWidth"] = col.type == "string" ? 150 : 90, ["IsGroup"] = false, ["Parent"] = null,
            }));
            var records = new JArray(list.Skip((page - 1) * size).Take(size).Select(d => new JArray(
                d["Rcd"], d["DocumentDate"], d["DocumentNumber"],
                c.S.Find("documentTypes", "Id", (long)d["DocumentTypeDoc"])?["Name"] ?? "",
                c.S.UserByRcd((long)d["UserCodeCreated"])?["Fio"] ?? "",
                Store.StateText(Store.Flow(d)))));
            return Ok(new JObject
            {
                ["Name"] = "Документи",
                ["ResultFields"] = fields,
                ["UniqueKeyFields"] = new JArray(fields[0]),
                ["VisibleFields"] = new JArray(fields.Where((f, i) => Columns[i].visible)),
                ["Paging"] = new JObject { ["Page"] = page, ["PerPage"] = size, ["PageCount"] = (list.Count + size - 1) / size, ["TotalCount"] = list.Count },
                ["Records"] = records,
                ["SummaryRow"] = null,
            });
        }

        /// <summary>A new document's fields: those of the form for the document code and template asked for, with no records yet.</summary>
        static object Prepare(Call c)
        {
            var fail = c.Require(Level.Worker);
            if (fail != null) return fail;
            var form = c.S.Items("forms").FirstOrDefault(f => (long)f["CodeDocument"] == c.Long("documentCode") && (long)f["ScreenForm"] == c.Long("customRcd"));
            if (form == null) return Fail(404, "Форму не знайдено");
            var formFields = form.SelectTokens("UiComponent.Tabs[*].Fields[*]").ToList();
            var fields = new JArray(formFields.Select((f, i) => new JObject
            {
                ["Index"] = i, ["Name"] = f["Caption"], ["AliasName"] = f["Id"], ["Type"] = f["TypeUI"], ["Scale"] = 0,
                ["ColWidth"] = 150, ["IsGroup"] = false, ["Parent"] = null,
            }));
            return Ok(new JObject
            {
                ["Name"] = form["UiComponent"]["Caption"],
                ["ResultFields"] = fields,
                ["UniqueKeyFields"] = new JArray(fields[0]),
                ["VisibleFields"] = new JArray(fields.Where((f, i) => !(bool)formFields[i]["Hide"])),
                ["Paging"] = new JObject { ["Page"] = 1, ["PerPage"] = 0, ["PageCount"] = 0, ["TotalCount"] = 0 },
                ["Records"] = new JArray(),
                ["SummaryRow"] = null,
            });
        }

        static object DocReply(Call c, long rcd)
        {
            var fail = c.Require(Level.Worker);
            if (fail != null) return fail;
            var d = c.S.Doc(c, rcd);
            return d == null ? NoDoc : Ok(c.S.DocView(d, c));
        }

        static object Blank(Call c)
        {
            var fail = c.Require(Level.Worker);
            if (fail != null) return fail;
            var b = c.S.Find("blanks", "Rcd", c.Long("rcd"));
            if (b == null || c.S.Doc(c, (long)b["IdParent"]) == null) return Fail(404, "Бланк не знайдено");
            var v = (JObject)b.DeepClone();
            v["Model"] = c.S.Seed["pdfTemplate"];
            return Ok(v);
        }

        /// <summary>The approve/send action: sends an own project on route, or approves the worker's current step.</summary>
        static object UpdateRoutes(Call c)
        {
            var fail = c.Require(Level.Worker);
            if (fail != null) return fail;
            var d = c.S.Doc(c, c.Long("rcd"));
            if (d == null) return NoDoc;
            var step = Store.CurrentStep(d, c.Worker);
            if (Get(c.Get("documentStatus"), "Rcd")?.Value<long>() != 1) return Fail(409, "Немає дії для користувача");
            if (Store.Flow(d) == 0 && (long)d["UserCodeCreated"] == c.UserRcd)
            {
                d["DocflowStatus"] = Store.Route(d).Any() ? 1 : 2;
                d["IsPushedToRoute"] = true;
                d["UserCodeChanged"] = c.UserRcd;
                c.S.AddHistory(d, 0, 0, "Відправлено на погодження", c);
            }
            else if (step != null) c.S.SetStep(d, step, 1, c);
            else return Fail(409, "Немає дії для користувача");
            return Ok(c.S.DocView(d, c));
        }

        static object History(Call c)
        {
            var fail = c.Require(Level.Worker);
            if (fail != null) return fail;
            var d = c.S.Doc(c, c.Long("docRcd"));
            if (d == null) return NoDoc;
            var h = c.S.Seed["history"][((long)d["Rcd"]).ToString()] as JArray ?? new JArray();
            return Ok(new JArray(h.OrderBy(t => (DateTime)t["RouteDate"])));
        }

        static IEnumerable<JObject> Messages(Call c) => c.S.Items("discussions");

        static object Comments(Call c)
        {
            var fail = c.Require(Level.Worker);
            if (fail != null) return fail;
            var d = c.S.Doc(c, c.Long("docId"));
            if (d == null) return NoDoc;
            long id = c.Long("commentId");
            return Ok(new JArray(Messages(c).Where(m => (long)m["DocumentId"] == (long)d["Rcd"] && (id == 0 || (long)m["Id"] == id))));
        }

        static object AddComment(Call c)
        {
            var fail = c.Require(Level.Worker);
            if (fail != null) return fail;
            var d = c.S.Doc(c, c.Long("documentId"));
            if (d == null) return NoDoc;
            string text = c.Str("commentText");
            if (string.IsNullOrWhiteSpace(text)) return Fail(400, "Порожнє повідомлення");
            long parentId = c.Long("parrentCommentId");
            var parent = Messages(c).FirstOrDefault(m => (long)m["Id"] == parentId && (long)m["DocumentId"] == (long)d["Rcd"]);
            if (parentId != 0 && parent == null) return Fail(404, "Повідомлення не знайдено");
            var msg = new JObject
            {
                ["Id"] = Messages(c).Select(m => (long)m["Id"]).DefaultIfEmpty(0).Max() + 1,
                ["TypeDocumentId"] = c.Long("typeDocumentId"), ["DocumentId"] = d["Rcd"], ["ParrentCommentId"] = parentId,
                ["ParentUserName"] = parent?["UserName"] ?? "", ["AuthorId"] = c.UserRcd, ["UserName"] = c.User["Fio"],
                ["CommentDataTime"] = DateTime.Now, ["CommentText"] = text,
            };
            ((JArray)c.S.Seed["discussions"]).Add(msg);
            return Ok(msg);
        }

        /// <summary>The message named by idName if the user wrote it, else the failure reply.</summary>
        static object Own(Call c, string idName, out JObject msg)
        {
            long id = c.Long(idName);
            msg = Messages(c).FirstOrDefault(m => (long)m["Id"] == id);
            if (msg == null || c.S.Doc(c, (long)msg["DocumentId"]) == null) return Fail(404, "Повідомлення не знайдено");
            if ((long)msg["AuthorId"] != c.UserRcd) return Fail(403, "Змінити можна лише власне повідомлення");
            return null;
        }

        static object UpdateComment(Call c)
        {
            JObject msg = null;
            var fail = c.Require(Level.Worker) ?? Own(c, "id", out msg);
            if (fail != null) return fail;
            string text = c.Str("commentText");
            if (string.IsNullOrWhiteSpace(text)) return Fail(400, "Порожнє повідомлення");
            msg["CommentText"] = text;
            msg["CommentDataTime"] = DateTime.Now;
            return Ok(msg);
        }

        static object DeleteComment(Call c)
        {
            JObject msg = null;
            var fail = c.Require(Level.Worker) ?? Own(c, "commentId", out msg);
            if (fail != null) return fail;
            var gone = new HashSet<long> { (long)msg["Id"] };
            for (int n = 0; n != gone.Count;)
            {
                n = gone.Count;
                foreach (var m in Messages(c).Where(m => gone.Contains((long)m["ParrentCommentId"])).ToList()) gone.Add((long)m["Id"]);
            }
            foreach (var m in Messages(c).Where(m => gone.Contains((long)m["Id"])).ToList()) m.Remove();
            return Ok(true);
        }

        static object Attachment(Call c)
        {
            var fail = c.Require(Level.Worker);
            if (fail != null) return fail;
            long id = c.Long("rcd");
            var a = c.S.VisibleDocs(c).SelectMany(d => ((JArray)d["AttachmentLinks"]).Cast<JObject>()).FirstOrDefault(x => (long)x["Id"] == id);
            if (a == null) return Fail(404, "Вкладення не знайдено");
            var v = (JObject)a.DeepClone();
            if (c.S.Envelopes.TryGetValue("a:" + id, out var env)) { v["Content"] = Convert.ToBase64String(env); v["Res"] = 1; }
            else v["Res"] = 0;
            return Ok(v);
        }
    }
}
