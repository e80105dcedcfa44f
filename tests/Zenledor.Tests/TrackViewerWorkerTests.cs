using System;
using System.Collections.Generic;
using SysaBex;
using VO_DomainObjects;
using Xunit;
using Zenledor.VDEaxTrackVO;

namespace Zenledor.Tests
{
	public class TrackViewerWorkerTests
	{
		// The track view control (ActiveX) cannot be created here: the worker is given a view
		// object that records what the worker hands it.
		private sealed class RecordingData : ITrackVO_Data
		{
			/// <summary>
			/// Only Commit, DefineParameter, Add and RemoveAll append to this log. Count, GetAt and
			/// RemoveAt leave it untouched, so the expected sequences name only those four.
			/// </summary>
			public readonly List<string> Calls = new List<string>();
			public readonly List<object> Items = new List<object>();
			public IJalvenoDict_ParamProp Parameter;
			public object ParameterCustomProp;

			public void Commit() { Calls.Add("Commit"); }
			public void DefineParameter(IJalvenoDict_ParamProp pVal, object vtParameter) { Calls.Add("DefineParameter"); Parameter = pVal; ParameterCustomProp = vtParameter; }
			public uint Count { get { return (uint)Items.Count; } }
			public void Add(object pData) { Calls.Add("Add"); Items.Add(pData); }
			public object GetAt(uint idx) { return Items[(int)idx]; }
			public void RemoveAt(uint idx) { Items.RemoveAt((int)idx); }
			public void RemoveAll() { Calls.Add("RemoveAll"); Items.Clear(); }
		}

		private sealed class ViewObject : IJalveno_TrackViewObject
		{
			public readonly RecordingData DataObject = new RecordingData();
			public ITrackVO_Data Data() { return DataObject; }
			public ITrackVO_Init Init() { throw new NotSupportedException(); }
			public ITrackVO_Config Configuration() { throw new NotSupportedException(); }
			public ITrackVO_Storage Storage() { throw new NotSupportedException(); }
			public ITrackVO_ViewProp ViewProp() { throw new NotSupportedException(); }
			public ITrackVO_UserProp UserProp() { throw new NotSupportedException(); }
			public ITrackVO_Action Action() { throw new NotSupportedException(); }
			public void Show() { }
			public void Hide() { }
			public void ShutDown() { }
		}

		private sealed class ParamProp : IJalvenoDict_ParamProp
		{
			public IJalvenoDict_Description Description { get; set; }
			public int SignalType { get { return 0; } }
			public SysaBex.IEN_UNIT_TYPES UnitType { get; set; }
			public object UserData { get; set; }
			public IEN_VALUE_TYPE ValueType { get; set; }
		}

		private sealed class Worker : TrackViewerWorkerBase
		{
			public Worker(IJalveno_TrackViewObject viewObject) : base(null)
			{
				// Set after the base constructor has run, so the worker talks to this recording
				// view and no ActiveX control is needed.
				m_ViewObject = viewObject;
			}
		}

		[Fact]
		public void LoadDataReplacesTheOldTracksDefinesTheParameterAndCommitsOnce()
		{
			ViewObject view = new ViewObject();
			// A stale track. Its absence after loading shows that the old tracks were removed.
			view.DataObject.Items.Add(new CoAstdDict_TrackDataClass());
			Worker worker = new Worker(view);
			ParamProp param = new ParamProp();
			object custom = new object();
			IAstdDict_TrackData first = new CoAstdDict_TrackDataClass();
			IAstdDict_TrackData second = new CoAstdDict_TrackDataClass();

			worker.LoadData(param, custom, new IAstdDict_TrackData[] { first, second });

			// The view is emptied and committed first. Then the parameter is defined, each track
			// is added in the order given, and one commit closes the whole batch.
			Assert.Equal(new[] { "RemoveAll", "Commit", "DefineParameter", "Add", "Add", "Commit" }, view.DataObject.Calls);
			Assert.Same(param, view.DataObject.Parameter);
			Assert.Same(custom, view.DataObject.ParameterCustomProp);
			Assert.Equal(new object[] { first, second }, view.DataObject.Items);
		}

		[Fact]
		public void LoadDataWithoutParameterOnlyClearsTheView()
		{
			ViewObject view = new ViewObject();
			view.DataObject.Items.Add(new CoAstdDict_TrackDataClass());
			Worker worker = new Worker(view);

			// With a null parameter the given track is not added. Only the clearing and its commit
			// happen.
			worker.LoadData(null, new object(), new IAstdDict_TrackData[] { new CoAstdDict_TrackDataClass() });

			Assert.Equal(new[] { "RemoveAll", "Commit" }, view.DataObject.Calls);
			Assert.Empty(view.DataObject.Items);
		}
	}
}
