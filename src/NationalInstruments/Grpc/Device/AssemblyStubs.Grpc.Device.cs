using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace NationalInstruments.Grpc.Device
{
    public sealed class SmtSpectrumInfo : IMessage<SmtSpectrumInfo>, IMessage, IEquatable<SmtSpectrumInfo>, IDeepCloneable<SmtSpectrumInfo>, IBufferMessage
    {
        private static readonly MessageParser<SmtSpectrumInfo> _parser = new MessageParser<SmtSpectrumInfo>(() => new SmtSpectrumInfo());

        private UnknownFieldSet _unknownFields;

        public const int SpectrumTypeFieldNumber = 1;
        private uint spectrumType_;

        public const int LinearDbFieldNumber = 2;
        private uint linearDb_;

        public const int WindowFieldNumber = 3;
        private uint window_;

        public const int WindowSizeFieldNumber = 4;
        private int windowSize_;

        public const int FftSizeFieldNumber = 5;
        private int fftSize_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<SmtSpectrumInfo> Parser => _parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => NideviceReflection.Descriptor.MessageTypes[3];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SmtSpectrumInfo()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SmtSpectrumInfo(SmtSpectrumInfo other) : this()
        {
            spectrumType_ = other.spectrumType_;
            linearDb_ = other.linearDb_;
            window_ = other.window_;
            windowSize_ = other.windowSize_;
            fftSize_ = other.fftSize_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public SmtSpectrumInfo Clone()
        {
            return new SmtSpectrumInfo(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public uint SpectrumType
        {
            get { return spectrumType_; }
            set { spectrumType_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public uint LinearDb
        {
            get { return linearDb_; }
            set { linearDb_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public uint Window
        {
            get { return window_; }
            set { window_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int WindowSize
        {
            get { return windowSize_; }
            set { windowSize_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int FftSize
        {
            get { return fftSize_; }
            set { fftSize_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as SmtSpectrumInfo);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(SmtSpectrumInfo other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (SpectrumType != other.SpectrumType) return false;
            if (LinearDb != other.LinearDb) return false;
            if (Window != other.Window) return false;
            if (WindowSize != other.WindowSize) return false;
            if (FftSize != other.FftSize) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (SpectrumType != 0) hash ^= SpectrumType.GetHashCode();
            if (LinearDb != 0) hash ^= LinearDb.GetHashCode();
            if (Window != 0) hash ^= Window.GetHashCode();
            if (WindowSize != 0) hash ^= WindowSize.GetHashCode();
            if (FftSize != 0) hash ^= FftSize.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (SpectrumType != 0)
            {
                output.WriteRawTag(8);
                output.WriteUInt32(SpectrumType);
            }
            if (LinearDb != 0)
            {
                output.WriteRawTag(16);
                output.WriteUInt32(LinearDb);
            }
            if (Window != 0)
            {
                output.WriteRawTag(24);
                output.WriteUInt32(Window);
            }
            if (WindowSize != 0)
            {
                output.WriteRawTag(32);
                output.WriteSInt32(WindowSize);
            }
            if (FftSize != 0)
            {
                output.WriteRawTag(40);
                output.WriteSInt32(FftSize);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (SpectrumType != 0)
            {
                size += 1 + CodedOutputStream.ComputeUInt32Size(SpectrumType);
            }
            if (LinearDb != 0)
            {
                size += 1 + CodedOutputStream.ComputeUInt32Size(LinearDb);
            }
            if (Window != 0)
            {
                size += 1 + CodedOutputStream.ComputeUInt32Size(Window);
            }
            if (WindowSize != 0)
            {
                size += 1 + CodedOutputStream.ComputeSInt32Size(WindowSize);
            }
            if (FftSize != 0)
            {
                size += 1 + CodedOutputStream.ComputeSInt32Size(FftSize);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(SmtSpectrumInfo other)
        {
            if (other == null)
            {
                return;
            }
            if (other.SpectrumType != 0)
            {
                SpectrumType = other.SpectrumType;
            }
            if (other.LinearDb != 0)
            {
                LinearDb = other.LinearDb;
            }
            if (other.Window != 0)
            {
                Window = other.Window;
            }
            if (other.WindowSize != 0)
            {
                WindowSize = other.WindowSize;
            }
            if (other.FftSize != 0)
            {
                FftSize = other.FftSize;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        SpectrumType = input.ReadUInt32();
                        break;
                    case 16:
                        LinearDb = input.ReadUInt32();
                        break;
                    case 24:
                        Window = input.ReadUInt32();
                        break;
                    case 32:
                        WindowSize = input.ReadSInt32();
                        break;
                    case 40:
                        FftSize = input.ReadSInt32();
                        break;
                }
            }
        }
    }
}
