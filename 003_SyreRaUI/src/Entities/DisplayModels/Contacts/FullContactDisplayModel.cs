/*
 * Holds one contact's details for UI binding and raises PropertyChanged whenever a backed property
 * is set. Setters of Company, ContactTypeName, FirstName and LastName also announce the computed
 * properties that read them, so bound views refresh CompanyAndType, DisplayName, NameSort and
 * PlaceholderText, which have no backing fields. Activities, Opportunities and PhoneNumbers start
 * as empty collections.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using SyreRa.Core.Entities.Extensions;
using MvvmHelpers;
using Newtonsoft.Json;

namespace SyreRa.UI.Entities.DisplayModels.Contacts;

public class FullContactDisplayModel : INotifyPropertyChanged
{
    private string _company;
    private int? _contactTypeId;
    private string _contactTypeName;
    private string _firstName;
    private string _imageUrl;
    private string _lastName;
    private string _primaryEmail;
    private string _secondaryEmail;
    private AddressDisplayModel _address;

    /// <summary>
    /// PhoneNumbers has only a getter, so this constructor is the one place it can be assigned.
    /// </summary>
    public FullContactDisplayModel()
    {
        Activities = new();
        Opportunities = new();
        PhoneNumbers = new();
    }

    public ObservableRangeCollection<ContactActivityDisplayModel> Activities { get; set; }

    public AddressDisplayModel Address
    {
        get => _address;
        set
        {
            _address = value;
            OnPropertyChanged();
        }
    }

    public bool DetailsHaveBeenSet { get; set; }

    public string Company
    {
        get => _company;
        set
        {
            _company = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(CompanyAndType));
        }
    }

    public string CompanyAndType
    {
        get
        {
            // Both present gives "Harbor - Supplier"; one blank returns the other alone; both
            // blank returns an empty string.
            if (!Company.IsBlank() && !ContactTypeName.IsBlank())
                return Company + " - " + ContactTypeName;

            if (Company.IsBlank() && ContactTypeName.IsBlank())
                return string.Empty;

            return Company.IsBlank() ? ContactTypeName : Company;
        }
    }

    public int? ContactId { get; set; }

    public int? ContactTypeId
    {
        get => _contactTypeId;
        set
        {
            _contactTypeId = value;
            OnPropertyChanged();
        }
    }

    public string ContactTypeName
    {
        get => _contactTypeName;
        set
        {
            _contactTypeName = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(CompanyAndType));
        }
    }

    /// <summary>
    /// The space is always included, so a null LastName with FirstName "Ann" yields "Ann ".
    /// </summary>
    public string DisplayName => FirstName + " " + LastName;

    public string FirstName
    {
        get => _firstName;
        set
        {
            _firstName = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(DisplayName));
            OnPropertyChanged(nameof(NameSort));
            OnPropertyChanged(nameof(PlaceholderText));
        }
    }

    public byte[]? ImageBytes { get; set; }

    public string ImageUrl
    {
        get => _imageUrl;
        set
        {
            _imageUrl = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Newtonsoft.Json skips this flag, so it is not written when the model is serialized and keeps
    /// its default when the model is deserialized.
    /// </summary>
    [JsonIgnore]
    public bool HasBeenUpdatedByAddEdit { get; set; }

    public string LastName
    {
        get => _lastName;
        set
        {
            _lastName = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(DisplayName));
            OnPropertyChanged(nameof(NameSort));
            OnPropertyChanged(nameof(PlaceholderText));
        }
    }

    public ObservableRangeCollection<PhoneNumberDisplayModel> PhoneNumbers { get; }

    public string NameSort
    {
        get
        {
            // Despite its name, this holds whether LastName is null or whitespace; "lee" gives
            // "L", while "3rd" or a blank name gives "#".
            var firstLetterLastName = string.IsNullOrWhiteSpace(LastName);
            var isNotLetter = !firstLetterLastName && !char.IsLetter(LastName.FirstOrDefault());
            return !firstLetterLastName && !isNotLetter ? $"{LastName[0]}".ToUpperInvariant() : "#";
        }
    }

    public string PlaceholderText
    {
        get
        {
            // A blank name contributes a space, so the result always has two characters: "ann" and
            // "lee" give "AL", and only "ann" gives "A ".
            var firstLetterFirstName = FirstName.IsBlank() ? ' ' : FirstName[0];
            var firstLetterLastName = LastName.IsBlank() ? ' ' : LastName[0];

            return $"{firstLetterFirstName}{firstLetterLastName}".ToUpperInvariant();
        }
    }

    public string PrimaryEmail
    {
        get => _primaryEmail;
        set
        {
            _primaryEmail = value;
            OnPropertyChanged();
        }
    }

    public string SecondaryEmail
    {
        get => _secondaryEmail;
        set
        {
            _secondaryEmail = value;
            OnPropertyChanged();
        }
    }

    public bool IsCoConUser { get; set; }

    public ObservableRangeCollection<ContactOpportunityDisplayModel> Opportunities { get; set; }
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// CallerMemberName supplies the calling property's name, so setters call this with no argument
    /// and pass computed property names explicitly; with no subscribers the null-conditional call
    /// does nothing.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
