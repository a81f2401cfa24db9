/*
 * Builds the full endpoint address for each ServerCmd value by joining a base server address with
 * a fixed path. The base comes from the stored ServerURL preference, normalized so it carries no
 * trailing slash. If SecureServer holds a non-empty value, that value takes its place instead.
 * Commands without a case in the switch give an empty string, so callers must check for that
 * rather than expect an exception.
 */
namespace Core.ServerIO
{
    using System;
    using System.Collections.Generic;
    using Xamarin.Essentials;


    public static class Services
    {
        /// <summary>
        /// When non-empty, replaces the stored preference as the base address; it is only trimmed,
        /// so a trailing slash here is kept and produces a double slash before the path.
        /// </summary>
        public static string SecureServer;

        /// <summary>
        /// Reads the preference on every call, so a changed ServerURL takes effect on the next
        /// request.
        /// </summary>
        public static string URL(ServerCmd cmd)
        {
            // The preference defaults to an empty string when none is saved, and surrounding
            // whitespace is removed before any check.
            string url = Preferences.Get("ServerURL", "").Trim();
            // Only one trailing slash is stripped per call and the shortened value is written
            // back. A stored value ending in two slashes therefore loses one now and the other on
            // the next call. The IsNullOrEmpty check keeps the last-character read off an empty
            // string.
            if (!string.IsNullOrEmpty(url) && url[url.Length - 1] == '/') { url = url.Remove(url.Length - 1); Preferences.Set("ServerURL", url); }

            // The preference is still read and normalized above even when this override wins, so
            // the stored ServerURL stays cleaned for later use.
            if (!string.IsNullOrEmpty(SecureServer)) { url = SecureServer.Trim(); }

            // Each case returns base plus path; with both sources empty the result is just the
            // path, e.g. Ping gives a relative address beginning with a slash.
            switch (cmd)
            {
                //Sys
                case ServerCmd.Ping: return url + "/api/sys/IsProSrv/ping";
                // Paths are used exactly as written, including mixed casing such as IsProSrv and
                // IsproSrv; nothing here normalizes case.
                case ServerCmd.GetSystemVersion: return url + "/api/sys/IsproSrv/GetSystemVersion";

                case ServerCmd.Register: return url + "/api/session/station/register";
                case ServerCmd.Signin: return url + "/api/session/signin";
                case ServerCmd.FirmSignin: return url + "/api/session/firm/signin";

                case ServerCmd.Login: return url + "/api/sys/users/login";
                case ServerCmd.LoginS: return url + "/api/sys/IsproSrv/loginS";
                case ServerCmd.LoginFirm: return url + "/api/sys/IsproSrv/LoginFirm";

                case ServerCmd.SetUserLanguage: return url + "/api/session/setlanguage";
                case ServerCmd.GetUserLanguage: return url + "/api/sys/isprosrv/GetUserLanguage";


                //Common
                case ServerCmd.GetPersonPhoto: return url + "/api/kdr/card/getpersonphoto";
                case ServerCmd.ChangePassword: return url + "/api/core/usermanagement/change-password";
              
                case ServerCmd.GetAvailableFirms: return url + "/api/sys/users/GetAvailableFirms";
                case ServerCmd.GetAvailableToUserStructuralUnits: return url + "/api/dictionaries/Common/StructuralUnit/GetAvailableToUserStructuralUnits";
                case ServerCmd.SetUserInfoS: return url + "/api/session/structuralunit";

                // Deregister, Signout and FirmSignout mirror Register, Signin and FirmSignin
                // above, each under the same session route with the opposite verb.
                case ServerCmd.Deregister: return url + "/api/session/station/deregister";
                case ServerCmd.Signout: return url + "/api/session/signout";
                case ServerCmd.FirmSignout: return url + "/api/session/firm/signout";

                //Pcab
                case ServerCmd.GetPersonosn: return url + "/api/pay/pcab/getpersonosn";
                // Every Pcab command shares the /api/pay/pcab prefix and differs only in the
                // lowercase action name.
                case ServerCmd.GetSalaryTotals: return url + "/api/pay/pcab/getsalarytotals";
                case ServerCmd.GetSalaryDetail: return url + "/api/pay/pcab/getsalarydetail";
                case ServerCmd.GetTimeSheet: return url + "/api/pay/pcab/gettimesheet";
                case ServerCmd.GetVacation: return url + "/api/pay/pcab/getvacation";
                case ServerCmd.GetOrders: return url + "/api/pay/pcab/getorders";
                case ServerCmd.GetOrderDetail: return url + "/api/pay/pcab/getorderdetail";
                case ServerCmd.GetOrderText: return url + "/api/pay/pcab/getordertext";
                case ServerCmd.GetSpr590_015: return url + "/api/pay/pcab/getspr590_015";

                //Logistic
                //Отримання картки МБП для МВО
                case ServerCmd.GetByEmployeeCardRcd: return url + "/api/logistic/mbp/mbpCard/GetByEmployeeCardRcd";
                //Проведення інвентаризації ТМЦ
                case ServerCmd.GetStorCardsByMolKpuBase: return url + "/api/logistic/Sklad/StorCards/GetStorCardsByMolKpuBase";
                // Dictionary lookups for the logistic commands sit under /api/dictionaries, while
                // card and inventory operations go under /api/logistic.
                case ServerCmd.GetSelAllStorList: return url + "/api/dictionaries/logistic/Sklad/Stor/GetSelAllStorList";
                // The SklNomenclarureController segment is sent exactly as written, so respelling
                // it here changes the address the request goes to.
                case ServerCmd.GetNomShortSpr: return url + "/api/dictionaries/SklNomenclarureController/GetNomenclatureShortList";
                case ServerCmd.AddNomenclatureShort: return url + "/api/dictionaries/SklNomenclarureController/AddNomenclatureShort";
                case ServerCmd.GetGroupNomenclatureTree: return url + "/api/dictionaries/SklNomenclarureController/GetGroupNomenclatureTree";
                case ServerCmd.GetNomenclatureFullByArticle: return url + "/api/dictionaries/SklNomenclarureController/GetNomenclatureFullByArticle";
                case ServerCmd.GetSelAllMol: return url + "/api/dictionaries/logistic/Sklad/SklMol/GetSelAllMol";
                case ServerCmd.GetTreeAll: return url + "/api/dictionaries/EiSpr/GetTreeAll";
                case ServerCmd.GetStorCardsBase: return url + "/api/logistic/Sklad/StorCards/GetStorCardsBase";
                case ServerCmd.GetStorInventoryBase: return url + "/api/logistic/Sklad/StorInventory/GetStorInventoryBase";
                case ServerCmd.GetStorInventoryStrBase: return url + "/api/logistic/Sklad/StorInventory/GetStorInventoryStrBase";
                case ServerCmd.CreateInventory: return url + "/api/logistic/Sklad/StorInventory/CreateInventory";
                case ServerCmd.SaveInventory: return url + "/api/logistic/Sklad/StorInventory/SaveInventory";

                // Most fixed-asset commands use /api/dictionaries routes for lists, card edits and
                // document adds. CreateOSInventory, CreateUnaccontedObjectOS and GetInventoryOS
                // use /api/FixedAssets/Inventory instead.
                case ServerCmd.GetListCardOS: return url + "/api/dictionaries/FixedAssets/CardListModel/GetList";
                case ServerCmd.GetListMolOS: return url + "/api/dictionaries/FixedAssets/MOL/GetList";
                case ServerCmd.GetListTerritorialDivisionOS: return url + "/api/dictionaries/Common/TerritorialDivisions/GetList";
                case ServerCmd.GetListOSInventory: return url + "/api/dictionaries/FixedAssets/InventoryModel/GetList";
                case ServerCmd.GetListOSInventoryStr: return url + "/api/dictionaries/FixedAssets/InventoryCards/GetList";
                case ServerCmd.AddOSInventoryStr: return url + "/api/dictionaries/FixedAssets/InventoryCards/Add";
                case ServerCmd.UpdateOSInventoryStr: return url + "/api/dictionaries/FixedAssets/InventoryCards/Update";
                case ServerCmd.AddOSInventory: return url + "/api/dictionaries/FixedAssets/Documents/Add";
                case ServerCmd.CreateOSInventory: return url + "/api/FixedAssets/Inventory/CreateInventory";
                case ServerCmd.GetSprPlssOS: return url + "/api/dictionaries/ChartOfAccounts/GetSprPlss";
                case ServerCmd.CreateUnaccontedObjectOS: return url + "/api/FixedAssets/Inventory/CreateUnaccontedObject";
                case ServerCmd.GetInventoryOS: return url + "/api/FixedAssets/Inventory/GetInventory";
                case ServerCmd.GetNomenclatureShortTypeList: return url + "/api/dictionaries/SklNomenclarureController/GetNomenclatureShortTypeList";

                case ServerCmd.GetAddressBook: return url + "/api/link/Contacts/GetFullInfoList";
                case ServerCmd.GetStructUnits: return url + "/api/link/FirmStructure/GetList";
                case ServerCmd.GetDetail: return url + "/api/link/Contacts/GetDetail";
                case ServerCmd.GetPhoto: return url + "/api/link/Contacts/GetPhoto";

                // The CRM job routes start with /Api in capitals while the CRM dictionary routes
                // use lowercase /api; both are sent unchanged.
                case ServerCmd.GetListTasks_CrmProject: return url + "/Api/Crm/CrmJob/GetList"; 
                case ServerCmd.GetIdNameList_CrmProject: return url + "/api/crm/crmproject/GetIdNameList"; 
                case ServerCmd.GetJobStatuses_CrmProject: return url + "/api/dictionaries/crm/JobStatus/GetList"; 
                case ServerCmd.GetEventType_CrmProject: return url + "/api/dictionaries/crm/EventTypes/GetList"; 
                case ServerCmd.GetJobPriorities_CrmProject: return url + "/api/dictionaries/crm/JobPriority/GetList"; 
                case ServerCmd.GetInfoClient_CrmProject: return url + "/api/sys/sprptn/GetData"; 
                case ServerCmd.Creation_CrmProject: return url + "/Api/Crm/CrmJob/Creation"; 
                case ServerCmd.Update_CrmProject: return url + "/Api/Crm/CrmJob/Update"; 
                case ServerCmd.Prepare_CrmProject: return url + "/Api/Crm/CrmJob/Prepare"; 
                // The filter route embeds fixed numeric segments as part of the literal path; they
                // are not built from any argument.
                case ServerCmd.Filter_CrmProject: return url + "/api/dictionaries/accesspoint/1/2/filter"; 

                // GetListTasks_BPM, GetHistoryTask_BPM, GetTaskVariables_BPM, CreationTask_BPM,
                // UpdateTask_BPM and UpdateTaskVariables_BPM all produce the same address as
                // GetListTasks_CrmProject. The URL alone therefore does not tell these commands
                // apart.
                case ServerCmd.GetListTasks_BPM: return url + "/Api/Crm/CrmJob/GetList"; 
                case ServerCmd.GetHistoryTask_BPM: return url + "/Api/Crm/CrmJob/GetList"; 
                case ServerCmd.GetTaskVariables_BPM: return url + "/Api/Crm/CrmJob/GetList"; 
                // This path has no /api prefix and is appended directly after the base address,
                // unlike every other case.
                case ServerCmd.GetUsersTask_BPM: return url + "/filter/1/list"; 
                case ServerCmd.CreationTask_BPM: return url + "/Api/Crm/CrmJob/GetList"; 
                case ServerCmd.UpdateTask_BPM: return url + "/Api/Crm/CrmJob/GetList"; 
                case ServerCmd.UpdateTaskVariables_BPM: return url + "/Api/Crm/CrmJob/GetList"; 
                // Besides GetUsersTask_BPM, this is the only BPM command that does not map to the
                // CRM job list route.
                case ServerCmd.GetRcdTask_BPM: return url + "/api/sys/common/GetRcd";

                // Workflow document lists come through a generic XML query route, while single
                // documents use the documentflow routes further down.
                case ServerCmd.GetDocuments_Workflow: return url + "/api/core/xml/Query";
                case ServerCmd.GetHistoryProcess_Workflow: return url + "/api/documentflow/routeuserstatus/filter";
                case ServerCmd.GetStatusHistoryProcess_Workflow: return url + "/api/documentflow/document/GetDocumentStatuses";
                // Adding, getting, deleting and updating comments share /api/core/discuss, but
                // sending a comment goes through the messaging route.
                case ServerCmd.DiscussAddComment_Workflow: return url + "/api/core/discuss/add";
                case ServerCmd.DiscussGetComments_Workflow: return url + "/api/core/discuss/get";
                case ServerCmd.DiscussDeleteComment_Workflow: return url + "/api/core/discuss/deleteById";
                case ServerCmd.DiscussSendComment_Workflow: return url + "/api/messaging/messages/sendmessage";
                case ServerCmd.DiscussUpdateComment_Workflow: return url + "/api/core/discuss/updateComment";
                case ServerCmd.DocumentPrepare_Workflow: return url + "/api/documentflow/document/prepare";
                case ServerCmd.DocumentGet_Workflow: return url + "/api/documentflow/document/Get";
                // The form for a document comes from the form generator route, separate from the
                // documentflow Get above.
                case ServerCmd.GetDocumentForm_Workflow: return url + "/api/formgenerator/GetDocument";
                case ServerCmd.DocumentTemplates_Workflow: return url + "/api/core/documenttemplates/get";
                case ServerCmd.BuildTaskTree_Workflow: return url + "/api/documentflow/document/BuildTaskTree";
                case ServerCmd.GetRoutes_Workflow: return url + "/api/documentflow/document/getroutes";
                case ServerCmd.UpdateRoutes_Workflow: return url + "/api/documentflow/document/updateroutes";
                case ServerCmd.AttachmentGet_Workflow: return url + "/api/core/attachment/get";
                // The Csp commands share /api/csp and use mixed-case action names exactly as
                // written.
                case ServerCmd.CspDownloadUserCerts_Workflow: return url + "/api/csp/DownloadUserCerts";
                case ServerCmd.CspSaveCerts_Workflow: return url + "/api/csp/SaveCerts";
                case ServerCmd.CspDeleteCertificate_Workflow: return url + "/api/csp/DeleteCertificate";
                case ServerCmd.CspGetDocument_Workflow: return url + "/api/csp/GetDocument";
                case ServerCmd.CspSignDocument_Workflow: return url + "/api/csp/SignDocument";
                case ServerCmd.CspRemoveSignature_Workflow: return url + "/api/csp/RemoveSignature";
                case ServerCmd.CspVerifyDocument_Workflow: return url + "/api/csp/VerifyDocument";
                // Any ServerCmd value without its own case falls through to the empty result
                // below.
                case ServerCmd.BusinessProcessStamp_Workflow: return url + "/api/documentflow/businessprocessstamp/Gets";
            }
            // Returned for every command without a case, whatever the base address, so callers can
            // detect unmapped commands by checking for an empty string.
            return string.Empty;
        }
    }
}
