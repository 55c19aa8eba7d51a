/*
 * Builds the views of a conversation thread in code: date headers, comment bubbles and the
 * attachment tiles inside them. BuildCommentBubble picks one of two layouts by whether the current
 * user wrote the comment, then adds a tap that opens the comment's visibility page. Both layouts
 * lay out a header row, the text and any attachments the same way, and call BuildAttachment once
 * for each file. Every tap handler reaches the page only through a WeakReference, so the built
 * views do not keep the page alive, and a tap after the page is gone does nothing. Styles and
 * colors come from Application.Current resources, so they are null when there is no current
 * application.
 */
using SyreRa.Components.Labels;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Enums;
using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui.Controls.Shapes;

using FFImageLoading;
using FFImageLoading.Cache;
using FFImageLoading.Maui;
using FFImageLoading.Work;

namespace SyreRa.UI.Pages.MainTabs.Communications.ConversationThread;

/// <summary>
/// Stateless, so each call creates a fresh view tree that the caller must add to the page.
/// </summary>
public static class ConversationMessageFactory
{
    /// <summary>
    /// Formats the date as an abbreviated month, a two-digit day and a four-digit year, using the
    /// current culture's month names.
    /// </summary>
    public static View BuildDateHeader(DateHeaderRow header)
    {
        Label dateLabel = new()
        {
            Text = header.CommentDateTime.ToString("MMM dd, yyyy"),

            HorizontalTextAlignment = TextAlignment.Center,
            Style = Application.Current?.Resources["ConversationThreadHeaderLabelStyle"] as Style,
            Margin= new Thickness(0, 10, 0, 5),
        };
        return dateLabel;
    }
    /// <summary>
    /// The returned view is the outer row of either layout, so the tap covers the whole comment,
    /// avatar and margins included.
    /// </summary>
    public static View BuildCommentBubble(WeakReference<ConversationThreadPage> weakReference, Comment comment)
    {
        var result = comment.IsCommentByCurrentUser ? BuildMyComment(weakReference, comment) : BuildOtherUserComment(weakReference, comment);

        // A tapped comment opens its visibility page (who sees it, and moving it elsewhere); the
        // question and answer rows carry no comment id, so a tap on them opens nothing.
        var tapGesture = new TapGestureRecognizer();
        // The checks run in order: a zero id stops the tap first, then a collected page, then a
        // command that refuses the comment.
        tapGesture.Tapped += (_, _) =>
        {
            if (comment.CommentOId != 0 && weakReference.TryGetTarget(out var pageRef) && pageRef.Model.NavigateToCommentVisibility.CanExecute(comment))
                pageRef.Model.NavigateToCommentVisibility.Execute(comment);
        };
        result.GestureRecognizers.Add(tapGesture);
        return result;
    }
    /// <summary>
    /// Other users' comments sit on the left. An Auto column holds the avatar and a Star column
    /// holds the bubble, and the right margin of 28 keeps the bubble off the far edge.
    /// </summary>
    static View BuildOtherUserComment(WeakReference<ConversationThreadPage> weakReference, Comment comment)
    {
       
        var row = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection
    {
        new ColumnDefinition(GridLength.Auto),
        new ColumnDefinition(GridLength.Star)
    },
            Margin = new Thickness(0, 10, 28, 0)
        };
        // The three children share one 45 by 45 cell and are drawn in order. A colored square sits
        // at the back, then the initials, then the photo. The initials show only without a profile
        // picture and the photo only with one, so exactly one of them is visible.
        var profileBox = new Grid
        {
            HeightRequest = 45,
            WidthRequest = 45,

            VerticalOptions = LayoutOptions.Start,
            Children =
        {
            new BoxView
            {
                // InputTransparent lets a tap on the square pass through to the row's gesture.
                Color = Application.Current?.Resources["Color13"] as Color,
                CornerRadius = 8,
                HeightRequest = 45,
                WidthRequest = 45,
                InputTransparent=true
            },
            new Label
            {
                Text = comment.UserInfoData.AvatarText,
                Style = Application.Current?.Resources["Typo35"] as Style,
                TextColor = Colors.Black,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = !comment.UserInfoData.HasProfilePic,
            },
            new CachedImage
            {
                Source = comment.UserInfoData.PhotoName,
                Aspect = Aspect.AspectFill,
                HeightRequest = 45,
                WidthRequest = 45,
                LoadingPriority = LoadingPriority.Low,
                DownsampleToViewSize = true,
                CacheType = CacheType.Memory,
                CacheDuration = TimeSpan.FromMinutes(60),
                FadeAnimationForCachedImages = false,
                BitmapOptimizations = true,
                IsVisible = comment.UserInfoData.HasProfilePic,
                Clip = new RoundRectangleGeometry
                {
                    CornerRadius = 8,
                    Rect = new Rect(0, 0, 45, 45)
                }
            }
        }
        };

        row.Add(profileBox);
        Grid.SetColumn(profileBox, 0);
        // Row 0 is a fixed 32-unit header, row 1 holds the text and row 2 the attachments. The
        // Star date column takes the leftover width, which pushes the badge and the two icon
        // columns against the right edge.
        var bubbleGrid = new Grid // This will be the content of the Border
        {
            RowDefinitions = new RowDefinitionCollection {
                new RowDefinition(32),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            },
            ColumnDefinitions = new ColumnDefinitionCollection
    {
        new ColumnDefinition(GridLength.Auto),   // Display Name
        new ColumnDefinition(GridLength.Star),   // DateTime
        new ColumnDefinition(24), // Badge
        new ColumnDefinition(20), // Client Icon
        new ColumnDefinition(20)  // Partner Icon
    },
            RowSpacing = 0,
            ColumnSpacing = 0
        };
        // In the Auto column the name is cut to one line with an ellipsis rather than wrapping
        // into the fixed-height header.
        bubbleGrid.Add(new Label
        {
            Text = comment.UserInfoData.DisplayName,
            Style = Application.Current?.Resources["Typo21"] as Style,
            VerticalOptions = LayoutOptions.Center,
            LineBreakMode = LineBreakMode.TailTruncation,
            MaxLines = 1
        }, 0, 0);

        bubbleGrid.Add(new Label
        {
            Text = comment.CommentDateTimeFormatted,
            Style = Application.Current?.Resources["Typo22"] as Style,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness(5, 0, 10, 0)
        }, 1, 0);
        // Badge (if any)
        if (comment.HasQABadge)
        {
            // The badge cell exists only when the comment has a badge, so column 2 keeps its fixed
            // 24 width and stays empty otherwise.
            bubbleGrid.Add(new Label
            {
                Text = comment.QABadge,
                Style = Application.Current?.Resources["Typo21"] as Style,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 20, 0)
            }, 2, 0);
        }

        // ClientIcon
        bubbleGrid.Add(new Image
        {
            Source = comment.ClientIconSource,
            WidthRequest = 20,
            HeightRequest = 20,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center
        }, 3, 0);

        // PartnerIcon
        bubbleGrid.Add(new Image
        {
            Source = comment.PartnerIconSource,
            WidthRequest = 20,
            HeightRequest = 20,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center
        }, 4, 0);

       

        // Comment Text
        bubbleGrid.Add(new ChatTextLabel
        {
            ChatText = comment.CommentText,
            MentionList = comment.MentionList,
            Style = Application.Current?.Resources["HtmlAttributedTextStyle"] as Style,
            IsVisible = comment.IsCommentText,
            LineBreakMode = LineBreakMode.WordWrap,
            HorizontalOptions = LayoutOptions.Start
        }, 0, 1);

        // Children.Last() is the ChatTextLabel added just above, so this span depends on nothing
        // being added in between. Spanning all 5 columns lets the text use the full bubble width
        // under the header.
        Grid.SetColumnSpan((View)bubbleGrid.Children.Last(), 5);
        // Attachments stack in row 2 across all columns, one BuildAttachment view per file, in
        // list order.
        if (comment.HasAttachments)
        {
            var attachmentRow = new VerticalStackLayout
            {
                Spacing = 1,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Start
            };
            foreach (var attachment in comment.FileAttachmentList)
                attachmentRow.Children.Add(BuildAttachment(weakReference,comment, attachment));

            bubbleGrid.Add(attachmentRow, 0, 2);
            Grid.SetColumnSpan(attachmentRow, 5);
        }

        // MaximumWidthRequest caps the bubble at the value from GetMaxBubbleWidth. The top margin
        // and padding differ between iOS and the other platforms.
        var bubble = new Border
        {
            BackgroundColor = Application.Current?.Resources["Color26"] as Color,
            StrokeShape = new RoundRectangle { CornerRadius = 10 },
            VerticalOptions = LayoutOptions.Start,
            MaximumWidthRequest = GetMaxBubbleWidth(),
            Margin = new Thickness(0, DeviceInfo.Platform == DevicePlatform.iOS ? 0 : -.5, 0, 0),
           
            Padding = DeviceInfo.Platform == DevicePlatform.iOS? new Thickness(10, 0, 12, 12): new Thickness(10, 0, 10, 10) ,
            Content = bubbleGrid
        };
        // The bubble and the triangle share this grid's single cell and overlap. The triangle is
        // added last, so it is drawn on top.
        var messageStack = new Grid
        {
            HorizontalOptions = LayoutOptions.Start,
           
        };

        // Rotated 180 degrees and shifted 7 units left, the triangle pokes past the bubble's
        // top-left corner toward the avatar. Its tint matches the bubble's Color26 background so
        // the two read as one shape.
        var triangle = new Image
        {
            Source = "ic_comment_triangle.png",
            WidthRequest = 15,
            HeightRequest = 15,
            HorizontalOptions = LayoutOptions.Start,
            VerticalOptions = LayoutOptions.Start,
            Rotation = 180,
            Margin =new Thickness(-7, DeviceInfo.Platform== DevicePlatform.iOS?.5:0, 0, 0),
            Behaviors =
    {
        new IconTintColorBehavior
        {
            TintColor = Application.Current?.Resources["Color26"] as Color
        }
    }
        };

        messageStack.Add(bubble);
        // The stack goes into the Star column next to the avatar. The bubble's own maximum width
        // still limits how wide it grows.
        Grid.SetColumn(messageStack, 1);
        messageStack.Add(triangle);
        row.Add(messageStack);
        return row;
    }
    /// <summary>
    /// The current user's comments sit on the right. A left margin of 74 and End alignment push
    /// them over, "You" replaces the display name, and pending comments are dimmed and get a
    /// spinner.
    /// </summary>
    static View BuildMyComment(WeakReference<ConversationThreadPage> weakReference, Comment comment)
    {
        var containerGrid = new Grid
        {
            
            Margin = new Thickness(74, 10, 0, 0),
            VerticalOptions= LayoutOptions.End,
            HorizontalOptions = LayoutOptions.End
        };

        var messageGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection
    {
        new RowDefinition  (32),
        new RowDefinition  (GridLength.Auto),
        new RowDefinition  (GridLength.Auto)
    },
            ColumnDefinitions = new ColumnDefinitionCollection
    {
        new ColumnDefinition(GridLength.Auto),  // Display Name
        new ColumnDefinition(GridLength.Star),  // DateTime
        new ColumnDefinition(24), // Badge
        new ColumnDefinition(20), // Client Icon
        new ColumnDefinition(20)  // Partner Icon
    },
            RowSpacing = 0,
            ColumnSpacing = 4
        };
        var color = Application.Current?.Resources["Gray25"] as Color;
        // A pending comment uses the color at half alpha. The Border also gets Opacity 0.5, so its
        // background ends up at about 0.25 visibility, while a sent comment shows at full
        // strength.
        var color2 = !comment.IsPending? color : color?.WithAlpha(.5f);
        var messageBorder = new Border
        {
            BackgroundColor = color2,
            StrokeShape = new RoundRectangle { CornerRadius = 10 },
            Content= messageGrid,
            Margin= new Thickness(0, 0, 8, 0),
            VerticalOptions= LayoutOptions.Start,
            MaximumWidthRequest = GetMaxBubbleWidth(),
            Padding = DeviceInfo.Platform == DevicePlatform.iOS?new Thickness(10, 8, 12, 6): new Thickness(10, 8, 10, 10),
            Opacity = comment.IsPending ? .5 : 1.0
        };
        
        // Display Name
        messageGrid.Add(new Label
        {
            Text = "You",
            Style = Application.Current?.Resources["Typo21"] as Style,
            VerticalOptions = LayoutOptions.Center,
            LineBreakMode = LineBreakMode.TailTruncation,
            MaxLines = 1
        }, 0, 0);

        // DateTime
        messageGrid.Add(new Label
        {
            Text = comment.CommentDateTimeFormatted,
            Style = Application.Current?.Resources["Typo22"] as Style,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness(5, 0, 10, 0)
        }, 1, 0);

        // EntityNumber / Badge (Row 0, Col 2)
        if (comment.HasQABadge)
        {
            messageGrid.Add(new Label
            {
                Text = comment.QABadge,
                Style = Application.Current?.Resources["Typo21"] as Style,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin= new Thickness(0,0,20,0)
            }, 2, 0);
        }

        // ClientIcon
        messageGrid.Add(new Image
        {
            Source = comment.ClientIconSource,
            WidthRequest = 20,
            HeightRequest = 20,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center
        }, 3, 0);

        // PartnerIcon
        messageGrid.Add(new Image
        {
            Source = comment.PartnerIconSource,
            WidthRequest = 20,
            HeightRequest = 20,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.Center
        }, 4, 0);

        // Comment Text
        var commentText = new ChatTextLabel
        {
            ChatText = comment.CommentText,
            MentionList=comment.MentionList,
            Style = Application.Current?.Resources["HtmlAttributedTextStyle"] as Style,
            IsVisible = comment.IsCommentText,
            LineBreakMode = LineBreakMode.WordWrap,
            HorizontalOptions = LayoutOptions.Start
        };
        // The span is set on the label's own reference here, rather than through the last child as
        // in the other layout.
        messageGrid.Add(commentText, 0, 1);Grid.SetColumnSpan(commentText, 5);
        if (comment.HasAttachments)
        {
            var attachmentRow = new VerticalStackLayout
            {
                Spacing = 1,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Start
            };
            foreach (var attachment in comment.FileAttachmentList)
                attachmentRow.Add(BuildAttachment(weakReference, comment, attachment));

            messageGrid.Add(attachmentRow, 0, 2);
            Grid.SetColumnSpan(attachmentRow, 5);
        }
        messageBorder.Content = messageGrid;
        
      
        // The triangle sits at the bottom-right of the shared cell. The border's right margin of 8
        // leaves it room, and it uses the same color and opacity as the bubble so a pending
        // comment fades evenly.
        var triangle = new Image
        {
            Source = "ic_comment_triangle.png",
            WidthRequest = 15,
            HeightRequest = 15,
            HorizontalOptions = LayoutOptions.End,
            VerticalOptions = LayoutOptions.End,

            Opacity = comment.IsPending ? .5 : 1.0,
            Behaviors =
    {
        new IconTintColorBehavior
        {
            TintColor = color2
        }
    }
        };

        containerGrid.Add(messageBorder);
        containerGrid.Add(triangle);
        if(comment.IsPending)
        {
           // The -28 left margin places the spinner outside the bubble, inside the container's
           // 74-unit left margin. InputTransparent keeps it from blocking the tap on the comment.
           var loadingIndicator = new ActivityIndicator
            {
                IsRunning = true,
                WidthRequest = 18,
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(-28, 0, 0, 0),
                Color = Colors.Gray,
                Opacity = 0.9,
                InputTransparent = true
            };
            containerGrid.Add(loadingIndicator);
        }
        return containerGrid;
    }
    /// <summary>
    /// Each attachment sits in a single 135-high row. A photo fills a 135-square tile, and any
    /// other file shows a 35-high strip with a thumbnail and its name.
    /// </summary>
    static View BuildAttachment(WeakReference<ConversationThreadPage> weakReference,Comment comment, FileAttachment attachment)
    {
        var outerContainer = new Grid
        {
            VerticalOptions = LayoutOptions.Center,
            Margin= new Thickness(0),
            RowDefinitions = { new RowDefinition { Height = 135} }
         
           
        };

        if (attachment.IsPhoto)
        {
            // The photo comes from DataArray when LoadFromByteArray is true and the array is
            // non-empty. Each stream request then wraps the same bytes in a new MemoryStream with
            // caching off. Otherwise it loads from the URL with full caching, two retries and a
            // placeholder while loading.
            var imageBorder = new Border
            {
                BackgroundColor = Application.Current?.Resources["Color09"] as Color,
                StrokeShape = new RoundRectangle { CornerRadius = 6 },
                HeightRequest = 135,
                WidthRequest= 135,
                Padding= 0,
                Content = attachment?.LoadFromByteArray == true && attachment.DataArray?.Length > 0
                    ? new CachedImage
                    {

                        Source = ImageSource.FromStream(() => new MemoryStream(attachment.DataArray)),
                        HeightRequest = 135,
                        WidthRequest=135,
                        Aspect = Aspect.AspectFill,
                        DownsampleToViewSize = true,
                        LoadingPriority = LoadingPriority.High,
                        CacheType = CacheType.None,
                        FadeAnimationEnabled = false,
                    }
                    : new CachedImage
                    {
                        Source = attachment.FileAttachmentUrl,
                        HeightRequest = 135,
                        WidthRequest = 135,
                        Aspect = Aspect.AspectFill,
                        LoadingPriority = LoadingPriority.Normal,
                        DownsampleToViewSize = true,
                        CacheType = CacheType.All,
                        RetryCount = 2,
                        LoadingPlaceholder = "ic_placeholder.png",
                        FadeAnimationForCachedImages= false,
                        BitmapOptimizations = true,
                        CacheDuration = TimeSpan.FromMinutes(60)
                        

                    }
            };
            outerContainer.Add(imageBorder);
        }
        else
        {
            // The name goes in the Star column beside the 45-wide thumbnail column, with an
            // ellipsis when it runs too long.
            var fileNameLabel = new Label
            {
                Text = attachment.FileAttachmentName,
                Style = Application.Current?.Resources["Typo29"] as Style,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 0, 8, 0),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetColumn(fileNameLabel, 1);
            var container = new Border
            {
                BackgroundColor = Application.Current?.Resources["PrimaryWhite"] as Color,
                StrokeShape = new RoundRectangle { CornerRadius = 6 },
                HeightRequest = 35,
               Padding=0,
                Content = new Grid
                {
                    ColumnDefinitions =
                {
                    new ColumnDefinition(45),
                    new ColumnDefinition(GridLength.Star)
                },
                    HeightRequest = 35,
                    Children =
                {
                    new CachedImage
                    {
                        // AspectFit keeps the whole thumbnail visible inside its 30 by 35 box
                        // rather than cropping it.
                        WidthRequest=30,
                        HeightRequest = 35,
                        Source = attachment.ThumbNailFileUrl,
                        Aspect = Aspect.AspectFit,
                        Margin=new Thickness(5, 0, 0, 0),
                        DownsampleToViewSize = true,
                        LoadingPriority = LoadingPriority.Normal,
                        BitmapOptimizations = true,
                        CacheType=CacheType.All,
                        CacheDuration = TimeSpan.FromMinutes(60),
                        FadeAnimationForCachedImages = false
                    },
                    fileNameLabel
                   
                }
                }
            };
            
            outerContainer.Add(container);
        }
        var tapGesture = new TapGestureRecognizer();
        tapGesture.Tapped += (_, _) =>
        {
            // If the page has been collected, the tap returns before changing any state.
            if (!weakReference.TryGetTarget(out var pageRef)) return;
            // The modal flag is set before the command is checked, so it stays set even when the
            // command is null or refuses.
            pageRef.SetNavigatingToModal(true);

            (int selectedIndex,List<FileAttachment> files)= (comment.FileAttachmentList.IndexOf(attachment),comment.FileAttachmentList);

            // The command gets the tapped file's position together with the whole list. IndexOf
            // returns the first matching entry, so two equal attachments both report the earlier
            // index.
            if (pageRef.Model.CommentAttachmentSelected?.CanExecute((selectedIndex, files)) is true)
                pageRef.Model.CommentAttachmentSelected.Execute((selectedIndex,files));
        };

        outerContainer.GestureRecognizers.Add(tapGesture);
      

        return outerContainer;
    }
    /// <summary>
    /// DeviceDisplay reports width in physical pixels, so dividing by density gives
    /// device-independent units. For example, 1080 pixels at density 2.625 is about 411.4 units,
    /// and 75 percent of that caps a bubble near 308.6. The value is read again for each bubble.
    /// </summary>
    private static double GetMaxBubbleWidth()
    {
        var displayInfo = DeviceDisplay.MainDisplayInfo;

        var screenWidth = displayInfo.Width / displayInfo.Density; // Logical width in DIPs
        return screenWidth * 0.75; // 75% of screen width
    }

}
