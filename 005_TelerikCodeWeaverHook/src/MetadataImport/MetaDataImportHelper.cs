/*
 * Maps a method metadata token to a MethodDef token. A MethodDef token is returned as it is. A
 * MemberRef token is resolved through the unmanaged metadata API: the assembly file's scope is
 * opened, the reference's name, parent type and signature are read, the parent type is resolved
 * into its defining scope, and the member is found there. Any other token, or a failure to get the
 * import interface, gives 0.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
namespace Telerik.CodeWeaver.Hook.MetadataImport
{
	internal static class MetaDataImportHelper
	{
		internal static int GetPropertyMethodDef(int token, Assembly assemblyScope)
		{
			// if is methodDef
			if ((token & 0x06000000) == 0x06000000)
			{
				return token;
			}

			// if is memberRef
			if ((token & 0x0A000000) == 0x0A000000)
			{
				//actual token is set method
				try
				{
					string mbrName = null;
					

					CorMetaDataDispenserExClass disp = new CorMetaDataDispenserExClass();
					IMetaDataDispenserEx dispEx = disp as IMetaDataDispenserEx;

					if (dispEx != null)
					{
						IMetaDataImport iMDImport = null;
						System.Guid MDGuid = new Guid("7DAC8207-D3AE-4c75-9B67-92801A497D44"); //IID_IMetaDataImport

						Object objectMD = null;

						dispEx.OpenScope(assemblyScope.Location, 0, ref MDGuid, out objectMD);

						iMDImport = objectMD as IMetaDataImport;
						if (iMDImport != null)
						{
							// get prop.names
							uint cClass;
							uint cbName = 0;								/* OUT parameter for # of bytes needed */
							uint mbrSigSize;
							char[] memberName = new char[1024];
							IntPtr ptrSignature;

							// cClass receives the parent type token, and ptrSignature points at
							// the signature blob inside the opened scope.
							iMDImport.GetMemberRefProps((uint)token, out cClass, memberName, (uint)memberName.Length, out cbName, out ptrSignature, out mbrSigSize);

							var strBuilder = new StringBuilder();
							// cbName counts the trailing null character, so a returned 10 for
							// set_Value copies its 9 characters.
							for (int i = 0; i < (cbName - 1); i++)
							{
								strBuilder.Append(memberName[i]);
							}
							mbrName = strBuilder.ToString();

							// get class token
							byte[] memberRefSignature = new byte[mbrSigSize];

							// The signature blob is copied byte by byte, stepping the address at
							// the pointer width of the running process.
							if (IntPtr.Size == 4)
							{
								int value = ptrSignature.ToInt32();
								for (int i = 0; i < memberRefSignature.Length; i++)
								{
									ptrSignature = new IntPtr(value++);
									memberRefSignature[i] = Marshal.ReadByte(ptrSignature);
								}
							}
							else if (IntPtr.Size == 8)
							{
								Int64 value = ptrSignature.ToInt64();
								for (int i = 0; i < memberRefSignature.Length; i++)
								{
									ptrSignature = new IntPtr(value++);
									memberRefSignature[i] = Marshal.ReadByte(ptrSignature);
								}
							}

							Object scope;
							uint typeRef;
							// ResolveTypeRef opens the scope that defines the parent type;
							// FindMember then matches the name and the signature there to give the
							// MethodDef token.
							iMDImport.ResolveTypeRef(cClass, ref MDGuid, out scope, out typeRef);
							IMetaDataImport iMetaDI = scope as IMetaDataImport;

							uint methodDef;
							iMetaDI.FindMember(typeRef, mbrName, memberRefSignature, (uint)memberRefSignature.Length, out methodDef);
							// The scopes and the dispenser are released here rather than left to finalization.
							Marshal.ReleaseComObject(scope);
							Marshal.ReleaseComObject(objectMD);
							Marshal.ReleaseComObject(disp);
							return (int)methodDef;
						}
					}
				}
				catch
				{
					throw;
				}
			}

			return 0;
		}

		
	}
}
