/*
 * Serves canned workflow data by reading JSON files embedded in the assembly and deserializing
 * them into model types. One lazily created instance is shared through Instance(). It keeps no
 * data, so each call re-reads and re-parses its resource. Every getter follows the same path: find
 * the assembly through this class's type, open a manifest resource stream by its full dotted name,
 * read all the text, and deserialize it. Only GetProcessStamps wraps its result in a new container
 * object.
 */
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using Core.Common;
using Service.Models;
using Service.Models.Workflow;

namespace Service.Demo
{
    public class DemoWorkflow
    {
        /// <summary>
        /// Created on the first call to Instance() and returned unchanged on every later call.
        /// </summary>
        private static DemoWorkflow _Instance;

        public static DemoWorkflow Instance()
        {
            if (_Instance == null)
            {
                _Instance = new DemoWorkflow();
            }

            return _Instance;
        }

        public ApiResponce GetDocuments()
        {
            // Resources are looked up in the assembly that holds this class, so the JSON files
            // must be embedded there.
            var assembly = typeof(DemoWorkflow).GetTypeInfo().Assembly;
            // GetManifestResourceStream returns null when no resource has this exact name, and the
            // StreamReader constructor then throws ArgumentNullException. Moving or renaming the
            // file therefore means changing this string.
            Stream stream = assembly.GetManifestResourceStream("Service.Json.Workflow.documents.json");

            // Disposing the reader also closes the resource stream.
            using (var reader = new System.IO.StreamReader(stream))
            {
                return JSON.Deserialize<ApiResponce>(reader.ReadToEnd());
            }
        }

        public ApiResponce GetMenuTree()
        {
            var assembly = typeof(DemoWorkflow).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("Service.Json.Workflow.menutree.json");

            using (var reader = new System.IO.StreamReader(stream))
            {
                return JSON.Deserialize<ApiResponce>(reader.ReadToEnd());
            }
        }

        public DocumentModel GetDocument()
        {
            var assembly = typeof(DemoWorkflow).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("Service.Json.Workflow.documentGet.json");

            using (var reader = new System.IO.StreamReader(stream))
            {
                return JSON.Deserialize<DocumentModel>(reader.ReadToEnd());
            }
        }

        public List<DocumentRoute> GetHistoryProcess()
        {
            var assembly = typeof(DemoWorkflow).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("Service.Json.Workflow.DocumentRoutes.json");

            using (var reader = new System.IO.StreamReader(stream))
            {
                // The resource must hold a JSON array, since it is parsed straight into a list.
                return JSON.Deserialize<List<DocumentRoute>>(reader.ReadToEnd());
            }
        }

        public List<MessageDiscuss> GetMessagesForDiscuss()
        {
            var assembly = typeof(DemoWorkflow).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("Service.Json.Workflow.MessagesForDiscuss.json");

            using (var reader = new System.IO.StreamReader(stream))
            {
                return JSON.Deserialize<List<MessageDiscuss>>(reader.ReadToEnd());
            }
        }

        public BlankModel GetBlanc()
        {
            var assembly = typeof(DemoWorkflow).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("Service.Json.Workflow.blanc.json");

            using (var reader = new System.IO.StreamReader(stream))
            {
                return JSON.Deserialize<BlankModel>(reader.ReadToEnd());
            }
        }

        public DocumentFormModel GetDocumentForm()
        {
            var assembly = typeof(DemoWorkflow).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("Service.Json.Workflow.documentFormModel.json");

            using (var reader = new System.IO.StreamReader(stream))
            {
                return JSON.Deserialize<DocumentFormModel>(reader.ReadToEnd());
            }
        }

        public AttachmentLink GetAttach()
        {
            var assembly = typeof(DemoWorkflow).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("Service.Json.Workflow.Attach.json");

            using (var reader = new System.IO.StreamReader(stream))
            {
                return JSON.Deserialize<AttachmentLink>(reader.ReadToEnd());
            }
        }

        public BusinessProcessStamp GetProcessStamps()
        {
            var assembly = typeof(DemoWorkflow).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("Service.Json.Workflow.BusinessProcessStamp.json");

            using (var reader = new System.IO.StreamReader(stream))
            {
                // The file holds a bare array of stamp models. It is parsed as a list and set as
                // Result of a new BusinessProcessStamp, unlike the other getters, which return the
                // parsed object itself.
                return new BusinessProcessStamp() { Result = JSON.Deserialize<List<BusinessProcessStampModel>>(reader.ReadToEnd())}; 
            }
        }

    }
}
