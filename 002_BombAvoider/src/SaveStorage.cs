/*
 * Thin wrapper over one XNA StorageContainer. The constructor opens it synchronously, the file
 * methods pass straight through to it, and CloseContainer disposes it.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.Storage;

public sealed class SaveStorage
{
	private StorageContainer container;
	public string ContainerName = string.Empty;


	public SaveStorage(string containerName)
	{
		// The container opened is named by SaveableGameComponent.CurrentSlotName; containerName is
		// only kept in ContainerName. WaitOne blocks the caller until the open finishes.
		IAsyncResult asyncResult = OptionsScreen.Reset().Storage.BeginOpenContainer(SaveableGameComponent.CurrentSlotName, null, null);
		asyncResult.AsyncWaitHandle.WaitOne();
		this.container = OptionsScreen.Reset().Storage.EndOpenContainer(asyncResult);
		this.ContainerName = containerName;
	}


	public bool FileExists(string fileName)
	{
		return this.container.FileExists(fileName);
	}


	public Stream OpenFile(string fileName, FileMode mode)
	{
		return this.container.OpenFile(fileName, mode);
	}


	public Stream CreateFile(string fileName)
	{
		return this.container.CreateFile(fileName);
	}


	public void CopyFile(string sourceName, string destinationName)
	{
		// If the destination cannot be created, the source is closed before the exception is
		// rethrown.
		Stream source = this.container.OpenFile(sourceName, FileMode.Open);
		Stream destination;
		try
		{
			destination = this.container.CreateFile(destinationName);
		}
		catch
		{
			source.Close();
			throw;
		}
		StreamWriter streamWriter = new StreamWriter(destination);
		try
		{
			StreamReader streamReader = new StreamReader(source);
			try
			{
				string text;
				// Copies text line by line, so each line is written with WriteLine's newline. An
				// empty source yields an empty file.
				while ((text = streamReader.ReadLine()) != null)
				{
					streamWriter.WriteLine(text);
				}
			}
			finally
			{
				if (streamReader != null)
				{
					((IDisposable)streamReader).Dispose();
				}
			}
		}
		finally
		{
			if (streamWriter != null)
			{
				((IDisposable)streamWriter).Dispose();
			}
		}
		source.Close();
		destination.Close();
	}


	public void DeleteFile(string fileName)
	{
		this.container.DeleteFile(fileName);
	}


	/// <summary>
	/// Every other member uses the container, so this should be the last call on the instance.
	/// </summary>
	public void CloseContainer()
	{
		this.container.Dispose();
	}
}
