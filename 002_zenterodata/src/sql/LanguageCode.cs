namespace zentero.data.sql
{
    public enum LanguageCode
    {
        Deutsch = 0,
        English = 1,
        Italian = 2
    }
}
