namespace zentero.data.sql
{
    /// <summary>
    /// Scavenger-hunt kinds that the server sends as schnitzeljagdtyp; each of them is a quiz with
    /// per-station progress.
    /// </summary>
    public enum SchnitzelJagdTyp
    {
        SNJWissensQuiz = 6991,
        SNJGeoQuiz = 6992,
        SNJGeoQuizmeFo = 6993
    }
}
