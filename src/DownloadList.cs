/*
 * Pairs one package URL with the local path chosen for it.
 */
namespace ActionpointUpdate
{
    public class DownloadList
    {
        public string AppFileURL { get; set; }
        public string DownloadPath { get; set; }
    }
}
