namespace zentero.data.sql
{
    public enum Oeffnungsstatus
    {
        unknown = 0,
        open = 1,
        closed = 2
    }
}
