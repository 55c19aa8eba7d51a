namespace SyreRa.Core.Entities.Responses;

public class Position
{
    public double Latitude { get; set; }

    public double Longitude { get; set; }

    public double Accuracy { get; set; }
}
