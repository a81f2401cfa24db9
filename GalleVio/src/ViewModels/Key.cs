/*
 * Holds an Id, several text fields, a Check flag and a Signatute object as settable properties,
 * with no logic of its own.
 */
using Authorization;
using Core;
using Core.Common;
using Logic;
using Service.Models.Workflow;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace GalleVio.ViewModels
{
    public class Key
    {
        public Key() { }

        public Int64 Id { get; set; }
        public string FIO { get; set; }
        public string EDRPOU { get; set; }
        public string TypeKey { get; set; }
        public string Company { get; set; }
        public string EDRPOU_Company { get; set; }
        public bool Check { get; set; }
        public Signatute Signatute { get; set; }
    }
}
