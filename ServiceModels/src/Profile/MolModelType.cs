namespace Service.Models.Profile
{
    public enum MolModelType
    {
        /// <summary>Ведомость подтверждения доходов (образец В)</summary>
        OS = 1,

        /// <summary>Ведомость подтверждения доходов (образец М)</summary>
        MBP = 2,

        /// <summary>
        /// Value 3 follows the two documented statement forms.
        /// </summary>
        Stor = 3
    }
}
