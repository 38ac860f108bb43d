#!/usr/bin/env python3
"""Stand-in for the person-segmentation model (the real model is not in the repository).

Writes segmentation-standin.onnx: a tiny ONNX model with the tensor names and shapes of
ModelCatalog.Bundled (input "input" float [1,3,256,256] NCHW RGB in [0, 1]; output "output"
float [1,1,256,256], read as logits). Per pixel it computes (mean(R,G,B) - 0.5) * 20, so after the
segmenter's sigmoid a bright pixel counts as person and a dark one as background.

The protobuf is encoded by hand (no `onnx` package here): ir_version 8, opset 13.
Run: python3 make_model.py  (writes the .onnx file beside this script)
"""
import os
import struct


def varint(n):
    out = bytearray()
    n &= (1 << 64) - 1
    while True:
        b = n & 0x7F
        n >>= 7
        if n:
            out.append(b | 0x80)
        else:
            out.append(b)
            return bytes(out)


def key(field, wire):
    return varint(field << 3 | wire)


def f_int(field, n):
    return key(field, 0) + varint(n)


def f_bytes(field, data):
    if isinstance(data, str):
        data = data.encode()
    return key(field, 2) + varint(len(data)) + data


def f_float(field, x):
    return key(field, 5) + struct.pack('<f', x)


FLOAT = 1  # TensorProto.DataType.FLOAT
ATTR_INTS, ATTR_INT = 7, 2  # AttributeProto.AttributeType


def value_info(name, dims):
    shape = b''.join(f_bytes(1, f_int(1, d)) for d in dims)            # TensorShapeProto.dim
    tensor_type = f_int(1, FLOAT) + f_bytes(2, shape)                   # TypeProto.Tensor
    return f_bytes(1, name) + f_bytes(2, f_bytes(1, tensor_type))       # ValueInfoProto


def scalar(name, x):                                                     # TensorProto, dims []
    return f_int(2, FLOAT) + f_bytes(8, name) + f_bytes(9, struct.pack('<f', x))


def node(op, inputs, outputs, name, attributes=b''):                     # NodeProto
    return (b''.join(f_bytes(1, i) for i in inputs) + b''.join(f_bytes(2, o) for o in outputs)
            + f_bytes(3, name) + f_bytes(4, op) + attributes)


axes = f_bytes(1, 'axes') + f_int(8, 1) + f_int(20, ATTR_INTS)           # axes = [1]
keepdims = f_bytes(1, 'keepdims') + f_int(3, 1) + f_int(20, ATTR_INT)    # keepdims = 1
graph = (
    f_bytes(1, node('ReduceMean', ['input'], ['mean'], 'channel_mean', f_bytes(5, axes) + f_bytes(5, keepdims)))
    + f_bytes(1, node('Sub', ['mean', 'half'], ['centred'], 'centre'))
    + f_bytes(1, node('Mul', ['centred', 'gain'], ['output'], 'to_logits'))
    + f_bytes(2, 'segmentation_standin')
    + f_bytes(5, scalar('half', 0.5)) + f_bytes(5, scalar('gain', 20.0))
    + f_bytes(11, value_info('input', [1, 3, 256, 256]))
    + f_bytes(12, value_info('output', [1, 1, 256, 256])))
model = (f_int(1, 8) + f_bytes(2, 'zenrizo-make_model.py') + f_bytes(3, '1')
         + f_bytes(7, graph) + f_bytes(8, f_bytes(1, '') + f_int(2, 13)))

path = os.path.join(os.path.dirname(os.path.abspath(__file__)), 'segmentation-standin.onnx')
with open(path, 'wb') as stream:
    stream.write(model)
print(f'wrote {path} ({len(model)} bytes)')
