/*
 * Pairs a string label, Item1, with a second value whose type each subclass fixes. The
 * two-argument constructors set Item1 through the base constructor and Item2 directly, while the
 * parameterless ones leave Item1 null and Item2 at its type default.
 */
namespace SyreRa.UI.Entities.DisplayModels;

public abstract class GroupModel<T>
{
    protected GroupModel(){}
    
    protected GroupModel(string item1)
    {
        Item1 = item1;
    }

    public string Item1 { get; set; }
    
    /// <summary>
    /// Abstract so each sealed subclass supplies Item2 as its own auto-property of the matching
    /// type.
    /// </summary>
    public abstract T Item2 { get; set; }
}

public sealed class StringGroupModel : GroupModel<string>
{
    public StringGroupModel()
    {

    }

    public StringGroupModel(string item1, string item2) : base(item1)
    {
        Item2 = item2;
    }

    public override string Item2 { get; set; }
}

public sealed class BoolGroupModel : GroupModel<bool>
{
    public BoolGroupModel()
    {

    }

    public BoolGroupModel(string item1, bool item2) : base(item1)
    {
        Item2 = item2;
    }

    public override bool Item2 { get; set; }
}
