/*
 * A latitude and longitude pair, with an accuracy value.
 */
namespace SyreRa.Core.Entities.Responses;

public class Position
{
    public Position()
    {
    }

    /// <summary>
    /// This constructor does not set Accuracy, so it stays 0.
    /// </summary>
    public Position(double latitude, double longitude)
    {
        Latitude = latitude;
        Longitude = longitude;
    }

    public double Latitude { get; set; }

    public double Longitude { get; set; }

    public double Accuracy { get; set; }
}
