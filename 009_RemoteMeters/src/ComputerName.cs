namespace RemoteMeters
{
    /// <summary>
    /// A console found on the network; the console list shows its Name.
    /// </summary>
    public class ComputerName
    {
        public ComputerName(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
