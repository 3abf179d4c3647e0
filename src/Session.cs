/// <summary>
/// The empty constructor leaves SessionId and RaceType null and CurrentRaceNumber zero until they
/// are assigned.
/// </summary>
public class Session
{
    public Session ()
    {
    }
    
    public string SessionId { get; set; }
    public string RaceType { get; set; }
    public int CurrentRaceNumber { get; set; }
}
