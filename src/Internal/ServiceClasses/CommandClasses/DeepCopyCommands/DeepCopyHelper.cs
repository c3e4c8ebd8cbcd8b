// ReSharper disable once CheckNamespace
namespace torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.DeepCopyCommands
{
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using System.Linq;

  using torneTec.Veos.Components.ModelController.Exceptions;
  using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base;
  using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.Base.ImmutableObjects;
  using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase;
  using torneTec.Veos.Components.ModelController.Internal.DataModelClasses.VpuBase.ImmutableObjects;
  using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.ExecutableApplicationCommands;
  using torneTec.Veos.Components.ModelController.Internal.ServiceClasses.CommandClasses.VpuCommands;
  using torneTec.Veos.Components.ModelController.Internal.TransactionManagementClasses;
  using torneTec.Veos.Libraries.DataModel;

  /// <summary>
  /// Stateless helpers that copy pieces of one Vpu and its data into fresh objects so the copy
  /// shares no mutable instances with the source.
  /// </summary>
  internal static class DeepCopyHelper
    {
      internal static readonly string NullParent =
        Properties.Resources.NullParentMessage;

      /// <summary>
      /// A object that is used to ensure that unique directory names will not be duplicated
      /// </summary>
      private static readonly object DirectoryLocker = new object();

      /// <summary>
      /// An explicit rc takes precedence over the old Vpu's runtime configuration; if rc is null
      /// and the old Vpu has none, the new Vpu keeps whatever it already has.
      /// </summary>
      public static void CopyVpu(Vpu oldVpu, Vpu newVpu, IRuntimeConfiguration rc, Transaction currentTransaction)
      {
        if (rc != null)
        {
          // A new RuntimeConfiguration is built instead of passing rc on, so the new Vpu never
          // holds the caller's instance.
          var rcNew = new RuntimeConfiguration { Drift = rc.Drift, Offset = rc.Offset, UseInitialValuesConfiguredInVeos = rc.UseInitialValuesConfiguredInVeos };
          var setRc = new SetRuntimeConfigurationCommand(newVpu, rcNew);
          // Each change runs as a command in currentTransaction, so it is committed or rolled back
          // with the rest of the copy.
          setRc.Execute(currentTransaction);
        }
        else if (oldVpu.RuntimeConfiguration.HasValue)
        {
          var rcNew = new RuntimeConfiguration { Drift = oldVpu.RuntimeConfiguration.Value.Drift, Offset = oldVpu.RuntimeConfiguration.Value.Offset, UseInitialValuesConfiguredInVeos = oldVpu.RuntimeConfiguration.Value.UseInitialValuesConfiguredInVeos };
          var setRc = new SetRuntimeConfigurationCommand(newVpu, rcNew);
          setRc.Execute(currentTransaction);
        }

        if (oldVpu.SourceContainer.HasValue)
        {
          CopySourceContainer(newVpu, oldVpu.SourceContainer.Value, currentTransaction);
        }

        if (oldVpu.MetaData != null)
        {
          // The cast assumes MetaData is always a ProcessMetaData; any other implementation throws
          // InvalidCastException here.
          CopyMetaData(newVpu, (ProcessMetaData)oldVpu.MetaData, currentTransaction);
        }
      }

      private static void CopyMetaData(Vpu newParent, ProcessMetaData metaData, Transaction currentTransaction)
      {
        // Metadata whose Parent is null is treated as detached and rejected instead of being
        // copied onto the new Vpu.
        if (metaData.Parent == null)
        {
          throw new ModelControllerException(NullParent);
        }

        var newMeta = new ProcessMetaData
        {
          CreationDateTimeUtc = metaData.CreationDateTimeUtc,
          Author = metaData.Author,
          Description = metaData.Description,
          ExportingTool = metaData.ExportingTool,
          ModelCreationDateTimeUtc = metaData.ModelCreationDateTimeUtc,
          SourceType = metaData.SourceType,
          SourceVersion = metaData.SourceVersion
        };
        // ContentInfo and PreCompilationInfo are assigned as they are, so the new metadata refers
        // to the same objects as the old one.
        newMeta.ContentInfo = metaData.ContentInfo;
        newMeta.PreCompilationInfo = metaData.PreCompilationInfo;

        var setMeta = new SetProcessMetaDataCommand(newParent, newMeta);
        setMeta.Execute(currentTransaction);
      }

      private static void CopySourceContainer(IVpu newVpu, ISourceContainer sourceContainerValue, Transaction currentTransaction)
      {
        // Only the listed fields carry over; the hash values are copied unchanged, so they still
        // describe the original source file.
        var newContainer = new SourceContainer
        {
          UriPart = sourceContainerValue.UriPart,
          FilePath = sourceContainerValue.FilePath,
          TimeStamp = sourceContainerValue.TimeStamp,
          HashAlgorithmName = sourceContainerValue.HashAlgorithmName,
          HashValue = sourceContainerValue.HashValue
        };

        var setContainer = new SetVpuSourceContainerCommand(newVpu, newContainer);
        setContainer.Execute(currentTransaction);
      }

      /// <summary>
      /// Generates a new unique child directory of the specified directory
      /// </summary>
      /// <param name="baseDir">The base directory in which the new directory will be created</param>
      /// <returns>The full path to the new directory</returns>
      /// <exception cref="T:System.IO.IOException">
      /// A file with the same name and location specified by path exists.
      /// -or-
      /// The directory specified by path is read-only, or recursive is false.
      /// -or-
      /// A directory or file in the tree can be read-only or contains one or more files.
      ///  </exception>
      /// <exception cref="T:System.UnauthorizedAccessException">
      /// The caller does not have the required permission.
      ///  </exception>
      /// <exception cref="T:System.ArgumentNullException">
      /// The baseDir directory is null.
      ///  </exception>
      /// <exception cref="T:System.ArgumentException">
      /// path is a zero-length string, contains only white space, or contains one or more invalid characters. You can query for invalid characters by using the <see cref="M:System.IO.Path.GetInvalidPathChars"/> method.
      ///  </exception>
      /// <exception cref="T:System.IO.PathTooLongException">
      /// path exceeds the system-defined maximum length. For example, on Windows-based platforms, paths must not exceed 248 characters.
      ///  </exception>
      /// <exception cref="T:System.IO.DirectoryNotFoundException">
      /// path specifies a drive that does not exist.
      ///  </exception>
      /// <PermissionSet>
      ///   <IPermission
      ///     class="System.Security.Permissions.FileIOPermission, mscorlib, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"
      ///     version="1"
      ///     Read="*AllFiles*"/>
      ///   <IPermission
      ///     class="System.Security.Permissions.StorePermission, mscorlib, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"
      ///     version="1"
      ///     Unrestricted="true"/>
      /// </PermissionSet>
      internal static string GetUniqueDirectoryName(string baseDir)
      {
        // The returned path is not created here, so another process could still create it before
        // the caller does.
        string tempTransactionDir;

        //creat new unique dir for this transaction
        lock (DirectoryLocker)
        {
            //population of tempTransactionDir needs to be locked because the random nature its not guaranteed to be unique
            //even with the IO.Directory.Exists check
            do
            {
              // GetRandomFileName returns a name like "abcd1234.xyz"; dropping the extension gives
              // "abcd1234" as the child directory name.
              tempTransactionDir = Path.Combine(baseDir, Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
            } while (Directory.Exists(tempTransactionDir));
        }

        return tempTransactionDir;
      }

      internal static ICollection<IFileReference> CopyFileReferenceCollection(IReadOnlyObjectCollection<IFileReference> customFiles)
      {
        // Null entries stay null in the result, because CopyFileReference returns null for null;
        // the result has the same count and order as the input.
        return customFiles.Select(CopyFileReference).ToList();
      }

      internal static IFileReference CopyFileReference(IFileReference fileReference)
      {
        FileReference result = null;
        if (fileReference != null)
        {
          result = new FileReference { PreferredRelativePath = fileReference.PreferredRelativePath };
          // The new reference points to the old file's full path, so its contents can be read from
          // the original location later.
          result.SetOriginalFilePath(fileReference.FullName);
          // The checksum is copied by value so the two references never share one Checksum
          // instance.
          result.Checksum = new Checksum
                              {
                                Value = fileReference.Checksum.Value,
                                Algorithm = fileReference.Checksum.Algorithm
                              };
        }
        return result;
      }

      internal static IFileReference CopyNullableFileReference(ISimulationObjectNullable<IFileReference> nullableFileReference)
      {
        IFileReference result = null;
        // Returns null when the nullable holds no value.
        if (nullableFileReference.HasValue)
        {
          result = CopyFileReference(nullableFileReference.Value);
        }
        return result;
      }

      internal static IExtensionDataDictionary CopyExtensionDataDictionary(IExtensionDataDictionary oldDataDictionary, IExtensionDataProvider parent)
      {
        var dict = new ExtensionDataDictionary();
        // Every nested container and primitive gets the same parent provider as the top
        // dictionary, not its enclosing container.
        dict.SetParent(parent);
        foreach (var element in oldDataDictionary.Values)
        {
          // Unlike the list copy, an unknown element type here throws, naming the type in the
          // exception.
          IExtensionElement newValue = element.Value switch
          {
              IExtensionDataDictionary extensionDictionary => CopyExtensionDataDictionary(extensionDictionary, parent)
              , IExtensionDataList extensionDataList => CopyExtensionDataList(extensionDataList, parent)
              , IExtensionPrimitive extensionPrimitive => CopyExtensionPrimitive(extensionPrimitive, parent)
              , _ => throw new ArgumentOutOfRangeException(element.Value.GetType().FullName)
          };
          // Keys are copied unchanged, so the new dictionary has the same key set as the old one.
          dict.Add(element.Key, newValue);
        }

        return dict;
      }

      private static IExtensionDataList CopyExtensionDataList(IExtensionDataList oldDataList, IExtensionDataProvider parent)
      {
        var list = new ExtensionDataList();
        list.SetParent(parent);
        foreach (var element in oldDataList.Values)
        {
          // Elements of any other type are silently skipped, so the copied list can be shorter
          // than the original.
          switch (element)
          {
            case IExtensionDataDictionary extensionDictionary:
              list.AddValue(CopyExtensionDataDictionary(extensionDictionary, parent));
              break;
            case IExtensionDataList extensionDataList:
              list.AddValue(CopyExtensionDataList(extensionDataList, parent));
              break;
            case IExtensionPrimitive extensionPrimitive:
              list.AddValue(CopyExtensionPrimitive(extensionPrimitive, parent));
              break;
          }
        }

        return list;
      }

      private static IExtensionPrimitive CopyExtensionPrimitive(IExtensionPrimitive oldPrimitive, IExtensionDataProvider parent)
      {
        // Value is assigned directly; if it is a reference type, both primitives refer to the same
        // object.
        var primitive = new ExtensionPrimitive { Value = oldPrimitive.Value };
        primitive.SetParent(parent);
        return primitive;
      }
  }
}
