namespace zentero.data.sql
{
    public enum LanguageCode
    {
        Deutsch = 0,
        English = 1,
        Italian = 2,
        // the names the language list uses
        GermanAustria = Deutsch,
        ItalianSouthtyrol = Italian
    }
}
