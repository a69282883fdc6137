// Stand-in for the Java and AndroidX bindings the code names: Java.Lang.Class and Object, AndroidX.Work
// (WorkManager, PeriodicWorkRequest, Worker), AndroidX.AppCompat/Core base classes, and the
// namespaces only imported by a using line (Java.Sql, Java.Util.Jar.Attributes, Android.Renderscripts.Element).
using Android.Content;

namespace Java.Lang
{
	/// <summary>A Java class object; here it wraps the .NET type.</summary>
	public sealed class Class
	{
		public Type Type { get; }
		private Class(Type t) { Type = t; }
		public static Class FromType(Type type) => new Class(type ?? throw new ArgumentNullException(nameof(type)));
		public string Name => Type.FullName;
		public override bool Equals(object obj) => obj is Class c && c.Type == Type;
		public override int GetHashCode() => Type.GetHashCode();
		public override string ToString() => "class " + Name;
	}

	/// <summary>The base of .NET classes that implement a Java listener interface.</summary>
	public class Object { }
}

namespace Java.Sql
{
	/// <summary>Keeps the namespace (imported, not used).</summary>
	internal static class NamespacePlaceholder { }
}

namespace Java.Util.Jar
{
	/// <summary>Manifest attributes (only imported with using static).</summary>
	public class Attributes { }
}

namespace Android.Renderscripts
{
	/// <summary>RenderScript element (only imported with using static).</summary>
	public class Element { }
}

namespace AndroidX.AppCompat.App
{
	/// <summary>Base activity with the AppCompat features.</summary>
	public class AppCompatActivity : Android.App.Activity { }
}

namespace AndroidX.Core.Widget
{
	/// <summary>A vertical scroll view that nests (base of MAUI's MauiScrollView).</summary>
	public class NestedScrollView : Android.Views.ViewGroup { }
}

namespace AndroidX.Work
{
	/// <summary>Input of a worker: its id and tags.</summary>
	public sealed class WorkerParameters
	{
		public Guid Id { get; }
		public ICollection<string> Tags { get; }
		public WorkerParameters(Guid id, ICollection<string> tags) { Id = id; Tags = tags; }
	}

	/// <summary>Base of all workers.</summary>
	public abstract class ListenableWorker
	{
		public Context ApplicationContext { get; }
		public WorkerParameters WorkerParameters { get; }
		public Guid Id => WorkerParameters.Id;

		protected ListenableWorker(Context appContext, WorkerParameters workerParams)
		{
			ApplicationContext = appContext;
			WorkerParameters = workerParams;
		}

		/// <summary>How a run ended.</summary>
		public class Result
		{
			public string Kind { get; }
			private Result(string kind) { Kind = kind; }
			public static Result InvokeSuccess() => new Result("Success");
			public static Result InvokeFailure() => new Result("Failure");
			public static Result InvokeRetry() => new Result("Retry");
			public override string ToString() => Kind;
		}
	}

	/// <summary>A worker that does its work synchronously on a background thread.</summary>
	public abstract class Worker : ListenableWorker
	{
		protected Worker(Context context, WorkerParameters workerParams) : base(context, workerParams) { }
		public abstract Result DoWork();
	}

	/// <summary>What to do when unique periodic work of the same name exists.</summary>
	public enum ExistingPeriodicWorkPolicy { Keep = 0, Replace = 1, Update = 2, CancelAndReenqueue = 3 }

	/// <summary>Base of work requests.</summary>
	public abstract class WorkRequest
	{
		public Guid Id { get; } = Guid.NewGuid();
		public Type WorkerType { get; protected set; }
		public IReadOnlyCollection<string> Tags { get; protected set; }
	}

	/// <summary>Work that repeats with a period (minimum 15 minutes).</summary>
	public sealed class PeriodicWorkRequest : WorkRequest
	{
		public static readonly TimeSpan MinPeriodicInterval = TimeSpan.FromMinutes(15);
		public TimeSpan RepeatInterval { get; private set; }

		public sealed class Builder
		{
			private readonly Type m_Type;
			private readonly TimeSpan m_Interval;
			private readonly List<string> m_Tags = new();
			public Builder(Type workerClass, TimeSpan repeatInterval) { m_Type = workerClass; m_Interval = repeatInterval; }
			public Builder AddTag(string tag) { m_Tags.Add(tag); return this; }
			public PeriodicWorkRequest Build()
			{
				PeriodicWorkRequest r = new PeriodicWorkRequest();
				r.WorkerType = m_Type;
				r.RepeatInterval = m_Interval < MinPeriodicInterval ? MinPeriodicInterval : m_Interval;
				r.Tags = m_Tags.ToArray();
				return r;
			}
		}
	}

	/// <summary>
	/// Keeps the enqueued unique periodic work by name; the host runs it (RunWork) when it is due.
	/// </summary>
	public class WorkManager
	{
		private readonly Dictionary<string, PeriodicWorkRequest> m_Unique = new();

		/// <summary>The work manager of the process.</summary>
		public static WorkManager Instance { get; set; } = new WorkManager();

		public virtual void EnqueueUniquePeriodicWork(string uniqueWorkName, ExistingPeriodicWorkPolicy policy, PeriodicWorkRequest request)
		{
			lock (m_Unique)
			{
				if (policy == ExistingPeriodicWorkPolicy.Keep && m_Unique.ContainsKey(uniqueWorkName))
					return;
				m_Unique[uniqueWorkName] = request;
			}
		}

		public virtual void CancelAllWorkByTag(string tag)
		{
			lock (m_Unique)
				foreach (string name in m_Unique.Where(kv => kv.Value.Tags.Contains(tag)).Select(kv => kv.Key).ToList())
					m_Unique.Remove(name);
		}

		/// <summary>The enqueued unique work by name.</summary>
		public IReadOnlyDictionary<string, PeriodicWorkRequest> UniqueWork { get { lock (m_Unique) return new Dictionary<string, PeriodicWorkRequest>(m_Unique); } }

		/// <summary>Runs one period of a work request: a new worker instance, DoWork on this thread.</summary>
		public ListenableWorker.Result RunWork(Context appContext, PeriodicWorkRequest request)
		{
			Worker w = (Worker)Activator.CreateInstance(request.WorkerType, appContext, new WorkerParameters(request.Id, request.Tags.ToList()));
			return w.DoWork();
		}
	}
}
