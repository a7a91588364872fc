using Hive.Cms;
using Hive.Json;

/// <summary>
/// CMS config for automatic config reading from remote server.
/// Simply create an instance of this class to start the reading process.
/// Use 'ConfigData' property to retrieve any config's data.
/// </summary>

public class GameConfigService : CustomConfigCmsService
{
    /// <summary>
    /// CMS service name -> config's name on the server side.
    /// </summary>
    public override string ServiceIdentifier
    {
        get
        {
            return "gameconfig";
        }
    }

    /// <summary>
    /// No properties are mapped; the config data is only held by the base service.
    /// </summary>
    protected override void FillProperties(JsonObject data)
    {

    }
}
