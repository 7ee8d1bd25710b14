namespace zentero.data.sql
{
    public enum Oeffnungsstatus
    {
        unknown = 0,
        open = 1,
        closed = 2,
        // the names the screens use for the same states
        Unknown = unknown, Unbekannt = unknown, None = unknown, Neutral = unknown, Nicht_festgelegt = unknown, keineInformation = unknown, nichtVorhanden = unknown,
        Open = open, Geoeffnet = open, geoeffnet = open,
        Closed = closed, Geschlossen = closed, geschlossen = closed
    }
}
