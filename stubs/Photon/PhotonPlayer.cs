// Stand-in for Photon PUN's PhotonPlayer: a player (the local one or one the host added), its actor number in the room and its custom properties.
using System.Linq;
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    internal Room room;
    internal int lastViewNumber;

    internal PhotonPlayer(bool isLocal, string name)
    {
        this.isLocal = isLocal;
        this.name = name;
    }

    public string name { get; set; }
    public int ID { get; internal set; } = -1;
    public bool isLocal { get; }
    public bool isMasterClient { get { return room != null && room.masterClient == this; } }
    public Hashtable customProperties { get; } = new Hashtable();

    /// <summary>Merges the given keys into the player's properties (a null value removes the key); the room hears of it.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        if (propertiesToSet == null) return;
        var changed = new Hashtable();
        foreach (var entry in propertiesToSet.ToArray())
        {
            if (entry.Value == null) customProperties.Remove(entry.Key);
            else customProperties[entry.Key] = entry.Value;
            changed[entry.Key] = entry.Value;
        }
        if (room != null && room == PhotonNetwork.room)
            PhotonHost.Notify("OnPhotonPlayerPropertiesChanged", new object[] { this, changed });
    }

    public override string ToString() { return string.IsNullOrEmpty(name) ? "#" + ID : name; }
}
