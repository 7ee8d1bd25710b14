/*
 * The platform service that saves a file the app has written to its cache (e.g. a document that
 * came with its content instead of a link) where the user keeps downloads. It is looked up through
 * DependencyService; without a registered implementation nothing is saved.
 */
namespace Gem2Go
{
    public interface files
    {
        void SaveFile(string filePath, string fileName);
    }
}
