/*
 * Settings provider that adds nothing to LocalFileSettingsProvider and inherits it unchanged.
 */
using System.Configuration;

namespace ActionpointUpdate.Properties
{
    public class ActionpointSettingsProvider : LocalFileSettingsProvider
    {
    }
}
