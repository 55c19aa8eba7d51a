namespace SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Questions
{
	/// <summary>
	/// Web page with a project's questions.
	/// </summary>
	public interface IQuestionListPageViewModel : IWebPageViewModel
	{
	}
}
