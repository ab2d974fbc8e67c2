/*
 * Uniform outcome objects: Result carries an Ok flag and an optional message built through static
 * factories, ObjectResult adds a content payload, and both are handed out as IResult.
 */
namespace Social
{
	public class Result : IResult
	{
		public bool Ok { get; protected set; }
		public string Message { get; protected set; }

		public static IResult GenerateSuccess()
		{
			return new Result() { Ok = true };
		}
		public static IResult GenerateSuccess(string msg)
		{
			return new Result() { Ok = true, Message = msg };
		}
		public static IResult GenerateFail(string message)
		{
			return new Result() { Ok = false, Message = message };
		}
	}
	public class ObjectResult : Result
	{
		public static IResult GenerateSuccess(object content)
		{
			return new ObjectResult() { Ok = true, Content = content };
		}
		public object Content { get; protected set; }
	}

	public interface IResult
	{
		bool Ok { get; }
		string Message { get; }
	}

}
