/*
 * Shows one project conversation entry as a MAUI content view, with the photo, project name,
 * comment time, comment type, related item name and user display name held as one-way bindable
 * properties for the XAML layout. A single tap recognizer is created with the view. It is attached
 * to the effects view only when Command changes to a non-null value. On a tap it runs Command with
 * CommandParameter, but only after CanExecute returns true.
 */
using System;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using SyreRa.Core.Entities.Enums;

using SyreRa.Core.Entities.Extensions;

namespace SyreRa.UI.ContentViews.MainTabs.Communications;

public partial class ProjectConversationItemDisplay : ContentView
{
    #region Bindable Properties
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(ProjectConversationItemDisplay), defaultValue: null, defaultBindingMode: BindingMode.OneWay);
    /// <summary>
    /// Command is the only property with a change callback; that callback is what attaches the tap
    /// recognizer.
    /// </summary>
    public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(ProjectConversationItemDisplay), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnPropertyChanged);
    public static readonly BindableProperty PrimaryPhotoUriProperty = BindableProperty.Create("PrimaryPhotoUri", typeof(string), typeof(ProjectConversationItemDisplay), defaultValue: null, defaultBindingMode: BindingMode.OneWay);
    public static readonly BindableProperty ProjectNameProperty = BindableProperty.Create("ProjectName", typeof(string), typeof(ProjectConversationItemDisplay), defaultValue: null, defaultBindingMode: BindingMode.OneWay);
    /// <summary>
    /// The default is DateTime's zero value, shown until a real time is bound.
    /// </summary>
    public static readonly BindableProperty CommentDateTimeProperty = BindableProperty.Create("CommentDateTime", typeof(DateTime), typeof(ProjectConversationItemDisplay), defaultValue: new DateTime(), defaultBindingMode: BindingMode.OneWay);
    public static readonly BindableProperty CommentTypeDisplayProperty = BindableProperty.Create("CommentTypeDisplay", typeof(CommentType), typeof(ProjectConversationItemDisplay), defaultValue: CommentType.ToDo, defaultBindingMode: BindingMode.OneWay);
    public static readonly BindableProperty AssociatedItemNameProperty = BindableProperty.Create("AssociatedItemName", typeof(string), typeof(ProjectConversationItemDisplay), defaultValue: null, defaultBindingMode: BindingMode.OneWay);
    public static readonly BindableProperty UserDisplayNameProperty = BindableProperty.Create("UserDisplayName", typeof(string), typeof(ProjectConversationItemDisplay), defaultValue: null, defaultBindingMode: BindingMode.OneWay);
    #endregion
    /// <summary>
    /// Created once per view, so each time it is re-attached it is the same instance with the same
    /// Tapped handler, and the handler is never subscribed twice.
    /// </summary>
    public TapGestureRecognizer Recognizer { get; } = new TapGestureRecognizer();
    public ProjectConversationItemDisplay()
    {
        InitializeComponent();

        Recognizer.Tapped += (_, _) =>
        {
            // With no Command, the null-conditional gives null, `?? false` turns it into false,
            // and the tap does nothing. Clearing Command therefore leaves the recognizer attached,
            // but the tap has no effect.
            if (Command?.CanExecute(CommandParameter) ?? false)
                Command?.Execute(CommandParameter);
        };
    }

    public Thickness MainGridMargin
    {
        // The value goes straight to the named grid and is not stored, so it has no getter and
        // cannot act as a binding target.
        set
        {
            MainGrid.Margin = value;
        }
    }

    public string AssociatedItemName
    {
        get
        {
            return (string)GetValue(AssociatedItemNameProperty);
        }
        set
        {
            SetValue(AssociatedItemNameProperty, value);
        }
    }

    public ICommand Command
    {
        get
        {
            return (ICommand)GetValue(CommandProperty);
        }
        set
        {
            SetValue(CommandProperty, value);
        }
    }

    public object CommandParameter
    {
        get
        {
            return GetValue(CommandParameterProperty);
        }
        set
        {
            SetValue(CommandParameterProperty, value);
        }
    }

    public DateTime CommentDateTime
    {
        get
        {
            return (DateTime)GetValue(CommentDateTimeProperty);
        }
        set
        {
            SetValue(CommentDateTimeProperty, value);
        }
    }

    public CommentType CommentTypeDisplay
    {
        get
        {
            return (CommentType)GetValue(CommentTypeDisplayProperty);
        }
        set
        {
            SetValue(CommentTypeDisplayProperty, value);
        }
    }

    public string ProjectName
    {
        get
        {
            return (string)GetValue(ProjectNameProperty);
        }
        set
        {
            SetValue(ProjectNameProperty, value);
        }
    }

    public string PrimaryPhotoUri
    {
        get
        {
            return (string)GetValue(PrimaryPhotoUriProperty);
        }
        set
        {
            SetValue(PrimaryPhotoUriProperty, value);
        }
    }

    public string UserDisplayName
    {
        get
        {
            return (string)GetValue(UserDisplayNameProperty);
        }
        set
        {
            SetValue(UserDisplayNameProperty, value);
        }
    }

    private static void OnPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        // Reads Command from the view rather than the callback's value. Because the callback runs
        // after the value is set, both give the same object.
        if (bindable is ProjectConversationItemDisplay displayItem && displayItem.Command.IsNotNull())
        {
            // This is the only code in this class that sets the enabled state.
            displayItem.SfEffectsView.IsEnabled = true;
            // Clearing before adding keeps exactly one recognizer on the effects view when Command
            // is set several times. It also removes any other recognizers on that view.
            displayItem.SfEffectsView.GestureRecognizers.Clear();
            displayItem.SfEffectsView.GestureRecognizers.Add(displayItem.Recognizer);
        }
    }
}
