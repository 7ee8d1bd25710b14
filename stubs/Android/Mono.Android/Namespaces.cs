// Stands in for Mono.Android namespaces that 008 imports and uses nothing of.
namespace Java.Sql { public class Timestamp : Java.Util.Date { public Timestamp (long time) : base (time) { } } }
namespace Java.Security { public class GeneralSecurityException : Java.Lang.Exception { public GeneralSecurityException (string message) : base (message) { } } }
