using System;
using System.Collections;
using System.Reflection;
using Garveto;
using UnityEngine;
using Xunit;

public class OutsideTests
{
	private static void RunToEnd(MonoBehaviour owner, IEnumerator routine, Func<bool> isBusy)
	{
		owner.StartCoroutine(routine);
		for (int frame = 0; frame < 600 && isBusy(); frame++)
		{
			PlayerLoop.Step();
			System.Threading.Thread.Sleep(5);
		}
	}

	[Fact]
	public void OnlineSaveRegistersLogsInAndKeepsAFileOnItsServer()
	{
		Func<string, string> constant = name => (string)typeof(SilManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		using (SilServer server = new SilServer(constant("SKI_TITLE_CODE"), constant("SKI_SECRET_KEY")))
		{
			Environment.SetEnvironmentVariable("SIL_SERVER_URL", server.url);
			SingletonMonoBehaviour<SilManager>.CreateInstance();
			SilManager sil = SilManager.instance;
			Func<bool> isBusy = () => sil.processState == SilManager.ProcessState.Busy;
			byte[] data = new byte[256];
			for (int i = 0; i < data.Length; i++)
			{
				data[i] = (byte)i;
			}

			RunToEnd(sil, sil.Send(SilManager.ProcessType.Register), isBusy);
			RunToEnd(sil, sil.Send(SilManager.ProcessType.GetNonce), isBusy);
			RunToEnd(sil, sil.Send(SilManager.ProcessType.Login), isBusy);
			Assert.Equal(SilManager.ProcessResult.Success, sil.processResult);
			Assert.NotEmpty(sil.loginToken);

			sil.requestFileName = "save01";
			RunToEnd(sil, sil.Send(SilManager.ProcessType.PersonalUpload, "", data), isBusy);
			RunToEnd(sil, sil.Send(SilManager.ProcessType.PersonaDownload), isBusy);
			Assert.Equal(SilManager.ProcessResult.Success, sil.processResult);
			Assert.Equal(data, sil.downloadData);

			sil.requestFileName = "save02";
			RunToEnd(sil, sil.Send(SilManager.ProcessType.PersonaDownload), isBusy);
			Assert.Equal(SilManager.ProcessResult.Failed, sil.processResult);
			Assert.Equal(SilManager.RESULT_FILE_NOT_EXIST, sil.errorMessage);
			Environment.SetEnvironmentVariable("SIL_SERVER_URL", null);
		}
	}
}
