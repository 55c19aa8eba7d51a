/*
 * Relative route templates for project pages, grouped into client, contractor and partner sets.
 * Each is a composite format string whose numbered placeholders are filled by formatting
 * arguments. The argument order must follow the numbers, not where they appear in the text.
 * Several constants share an identical template, so they open the same page.
 */
namespace SyreRa.Core.Entities.Constants;

public static class SyreRaUrlConstants
{
    /// <summary>
    /// {0} is the project id, {1} the name and {2} the status. For example, 12, Main and 3 give
    /// ProjectOverview?projectoid=12&amp;name=Main&amp;status=3.
    /// </summary>
    public const string ProjectDetailsPage = "ProjectOverview?projectoid={0}&name={1}&status={2}";

    /// <summary>
    /// Routes for client users. Every one takes the project id, some with a second id placed before
    /// or after it.
    /// </summary>
    public static class ClientUrlConstants
    {
        public const string ClientSchedule = "shared/schedule.aspx?projectoid={0}";
        public const string ClientSelectionCategoriesPickACategory = "shared/selections.aspx?projectoid={0}";
        /// <summary>
        /// Here the category id is the first argument: ("4", "9") gives cid=4&amp;projectOID=9.
        /// </summary>
        public const string ClientSelectionListCategoryName = "shared/selections.aspx?cid={0}&projectOID={1}";
        /// <summary>
        /// This uses the same page as the category list, but with the project as the first argument
        /// and cid second.
        /// </summary>
        public const string ClientSelectionDetail = "shared/selections.aspx?projectOID={0}&cid={1}";
        public const string ClientSelectionCategories = "shared/selections.aspx?projectoid={0}";
        /// <summary>
        /// Three arguments in text order: category id, selection id and project id.
        /// </summary>
        public const string ClientMakeChangeChoice = "shared/makeselection.aspx?cid={0}&sid={1}&projectOID={2}";
        public const string ClientChangeOrderList = "shared/approvalslist.aspx?projectoid={0}";
        public const string ClientChangeOrderDetail = "shared/approvaldocdetail.aspx?id={0}&projectOID={1}";
        public const string ClientFilesPick = "shared/files.aspx?projectoid={0}";
        /// <summary>
        /// ClientPhotosNoLabel, ClientPhotosPickALabel and ClientPhotoListLabelName share this one
        /// template, so all three open the same photo listing.
        /// </summary>
        public const string ClientPhotosNoLabel = "shared/files.aspx?photo=1&projectoid={0}";
        public const string ClientPhotosPickALabel = "shared/files.aspx?photo=1&projectoid={0}";
        public const string ClientPhotoListLabelName = "shared/files.aspx?photo=1&projectoid={0}";
        /// <summary>
        /// Like the other shared routes, this path has a slash after "shared".
        /// </summary>
        public const string ClientPhotoFileName = "shared/showPhoto.aspx?fileOID={0}&projectOID={1}";
        public const string ClientSelectPhotos = "shared/uploadphoto.aspx?projectOID={0}";
        public const string ClientToDoListOpen = "shared/todolist.aspx?projectoid={0}";
        public const string ClientEditToDo = "shared/tododetail.aspx?id={0}&projectOID={1}";
        public const string ClientMessages = "shared/messages.aspx?projectoid={0}";
        /// <summary>
        /// The c flag is fixed to True here; the contractor version fixes it to False.
        /// </summary>
        public const string ClientNewMessage = "shared/addmessage.aspx?projectOID={0}&c=True";
        public const string ClientQuestionList = "shared/questionlist.aspx?projectoid={0}";
        public const string ClientQuestionDetail = "shared/questiondetail.aspx?projectOID={0}&id={1}";
        public const string ClientJobLogListFifteenDays = "shared/jobloglist.aspx?projectoid={0}";
        /// <summary>
        /// The log date is the first argument and the project id the second.
        /// </summary>
        public const string ClientJobLogDetail = "shared/addjoblog.aspx?logDate={0}&projectOID={1}";
        public const string ClientWarrantyListOpenItems = "shared/warrantylist.aspx?projectoid={0}";
        /// <summary>
        /// This shares the to-do detail page and argument order with ClientEditToDo.
        /// </summary>
        public const string ClientEditWarrantyItem = "shared/tododetail.aspx?id={0}&projectOID={1}";
        public const string ClientAddComment = "shared/addcomment.aspx?projectoid={0}";
        public const string ClientAddWarrantyItem = "shared/addwarranty.aspx?projectOID={0}";
    }

    /// <summary>
    /// Routes for contractor users. Some take no arguments, and some put {1} before {0} in the
    /// text.
    /// </summary>
    public static class ContractorUrlConstants
    {
        /// <summary>
        /// Has no placeholders, so it can be used without formatting.
        /// </summary>
        public const string ContractorTaskPage = "contractor/activitymanager.aspx";
        public const string ContractContactList = "contractor/contactlist.aspx";
        public const string ContractorContactDetail = "contractor/contactdetail.aspx?id={0}";
        public const string ContractorTimeClock = "contractor/ManageTimesheetsMobile.aspx";
        public const string ContractorTimeClockIn = "contractor/TimeSheetClockIn.aspx";
        /// <summary>
        /// {0} fills ted and {1} fills cuid.
        /// </summary>
        public const string ContractorTimeClockOut = "/contractor/TimeSheetClockOut.aspx?ted={0}&cuid={1}";
        /// <summary>
        /// Only the ted value is filled in, and the path has no directory part.
        /// </summary>
        public const string ContractorTimeEntry = "ViewTimeEntry.aspx?ted={0}";
        public const string ContractorSchedule = "shared/schedule.aspx?projectoid={0}";
        /// <summary>
        /// {1} is written first but is the second argument, so pass the project id first: ("12",
        /// "5") gives id=5&amp;projectOID=12.
        /// </summary>
        public const string ContractorScheduleTaskDetail = "contractor/SchDetail.aspx?id={1}&projectOID={0}";
        public const string ContractorSelectionCategories = "shared/selections.aspx?projectoid={0}";
        public const string ScheduleCalendarPageUrl = "shared/schedulecalendar.aspx?projectoid={0}&calDate={1}";
        public const string ContractorSelectionList = "shared/selections.aspx?cid={0}&projectOID={1}";
        public const string ContractorSelectionDetail = "shared/selections.aspx?projectOID={0}&sid={1}";
        /// <summary>
        /// {0} is the category, {1} the selection and {2} the project.
        /// </summary>
        public const string ContractorMakeChangeChoice = "shared/makeselection.aspx?cid={0}&sid={1}&projectOID={2}";
        public const string ContractorChangeOrderList = "shared/approvalslist.aspx?projectoid={0}";
        public const string ContractorChangeOrderDetail = "shared/approvaldocdetail.aspx?id={0}&projectOID={1}";
        public const string ContractorFiles = "shared/files.aspx?projectoid={0}";
        public const string ContractorPhotos = "shared/files.aspx?photo=1&projectoid={0}";
        public const string ContractorPhotoList = "shared/files.aspx?photo=1&projectoid={0}";
        /// <summary>
        /// Opens the same page as ContractorShowNativePhoto, with the same argument order; only the
        /// casing of the query keys differs.
        /// </summary>
        public const string ContractorPhotoDisplay = "shared/ShowNativeMobilePhoto.aspx?projectoid={0}&fileoid={1}";
        public const string ContractorPhotoFileName = "shared/ShowPhoto.aspx?fileOID={0}&projectOID={1}";
        /// <summary>
        /// Three arguments: project id, the return value and lid.
        /// </summary>
        public const string ContractorSelectPhotos = "shared/uploadphoto.aspx?projectOID={0}&return={1}&lid={2}";
        public const string ContractorUploadPhotoToPublishTask = "shared/uploadphoto.aspx?projectOID={0}&pid={1}";
        public const string ContractorToDoList = "shared/todolist.aspx?projectoid={0}";
        /// <summary>
        /// Same {1}-before-{0} layout: the project id is the first argument and the to-do id the
        /// second.
        /// </summary>
        public const string ContractorEditToDo = "contractor/addtodo.aspx?id={1}&projectOID={0}";
        public const string ContractorAddToDo = "contractor/addtodo.aspx?projectOID={0}";
        public const string ContractorMessages = "shared/messages.aspx?projectoid={0}";
        public const string ContractorNewMessage = "shared/addmessage.aspx?projectOID={0}&c=False";
        public const string ContractorQuestionList = "shared/questionlist.aspx?projectoid={0}";
        public const string ContractorQuestionDetail = "shared/questiondetail.aspx?projectOID={0}&id={1}";
        public const string ContractorJobLogListPastFifteenDays = "shared/jobloglist.aspx?projectoid={0}";
        public const string ContractorJobLogDetail = "shared/addjoblog.aspx?logDate={0}&projectOID={1}";
        /// <summary>
        /// The project id comes first and the log date second, the reverse of
        /// ContractorJobLogDetail.
        /// </summary>
        public const string ContractorEditWeatherDetail = "contractor/addjoblogweather.aspx?projectOID={0}&logDate={1}";
        /// <summary>
        /// Three arguments: project id, job log id and log date.
        /// </summary>
        public const string ContractorEditFlagsDetail = "contractor/Editjoblogflag.aspx?projectOID={0}&joblogOID={1}&logDate={2}";
        public const string ContractorEditJobNotes = "contractor/addjoblognote.aspx?projectOID={0}&joblogOID={1}&logDate={2}";
        public const string ContractorWarrantyList = "shared/warrantylist.aspx?projectoid={0}";
        /// <summary>
        /// The project id is the first argument and the warranty item id the second.
        /// </summary>
        public const string ContractorEditWarrantyItem = "shared/addwarranty.aspx?id={1}&projectOID={0}";
        public const string ContractorAddWarrantyItem = "shared/addwarranty.aspx?projectOID={0}";
        public const string ContractorAddComment = "shared/addcomment.aspx?projectoid={0}";
        public const string ContractorProjectInfo = "shared/ProjectInfo.aspx?projectoid={0}";
        public const string ContractorContactActivityDetail = "contractor/contactactivity.aspx?contactid={0}&activityid={1}";
        public const string ContractorShowNativePhoto = "shared/ShowNativeMobilePhoto.aspx?projectOID={0}&fileOID={1}";
        /// <summary>
        /// Has no placeholders, and the appType query value is fixed.
        /// </summary>
        public const string ContractorCeoDashboard = "co/dashboard?appType=mobile";
    }

    /// <summary>
    /// Routes for partner users; most reuse the shared pages that the client and contractor sets
    /// use.
    /// </summary>
    public static class PartnerUrlConstants
    {
        public const string PartnerSchedule = "shared/schedule.aspx?projectoid={0}";
        /// <summary>
        /// returnUrl is fixed; the project id is the first argument and the item id the second.
        /// </summary>
        public const string PartnerScheduleDetail = "partner/PartnerSchDetail.aspx?returnUrl=schlist&id={1}&projectOID={0}";
        public const string PartnerSelectionCategories = "shared/selections.aspx?projectoid={0}";
        public const string PartnerSelectionList = "shared/selections.aspx?cid={0}&projectOID={1}";
        /// <summary>
        /// The project id is the first argument and cid the second.
        /// </summary>
        public const string PartnerSelectionDetail = "shared/selections.aspx?projectOID={0}&cid={1}";
        public const string PartnerFilesPickLabel = "shared/files.aspx?projectoid={0}";
        public const string PartnerPhotosProject = "shared/files.aspx?photo=1&projectoid={0}";
        public const string PartnerPhotos = "shared/files.aspx?photo=1&projectoid={0}";
        public const string PartnerPhotoList = "shared/files.aspx?photo=1&projectoid={0}";
        public const string PartnerPhotoFileName = "shared/ShowPhoto.aspx?fileOID={0}&projectOID={1}";
        public const string PartnerEditToDo = "shared/tododetail.aspx?id={0}&projectOID={1}";
        public const string PartnerWarrantyList = "shared/warrantylist.aspx?projectoid={0}";
        /// <summary>
        /// PartnerEdit and PartnerEditToDo share one template.
        /// </summary>
        public const string PartnerEdit = "shared/tododetail.aspx?id={0}&projectOID={1}";
        public const string PartnerAddComment = "shared/addcomment.aspx?projectoid={0}";
        /// <summary>
        /// Like PartnerScheduleDetail, this route is under the partner directory rather than
        /// shared.
        /// </summary>
        public const string PartnerOpenWorkItems = "partner/WorkItemList.aspx?projectoid={0}";
    }
}
